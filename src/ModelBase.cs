/// <summary>
/// One row of the static table T, chosen by templateID (0 until set).
/// </summary>
public class ModelBase<T> where T : StaticJson<T>, new()
{
	public int templateID { get; protected set; }

	public virtual void SetTemplateID(int id)
	{
		templateID = id;
	}

	public string GetStr(string column)
	{
		return StaticJson<T>.Instance().GetStr(templateID, column);
	}

	public int GetInt(string column)
	{
		return StaticJson<T>.Instance().GetInt(templateID, column);
	}

	public float GetFloat(string column)
	{
		return StaticJson<T>.Instance().GetFloat(templateID, column);
	}

	/// <summary>
	/// A plain row reader for the given id.
	/// </summary>
	public static ModelBase<T> GetData(int id)
	{
		ModelBase<T> m = new ModelBase<T>();
		m.SetTemplateID(id);
		return m;
	}
}
