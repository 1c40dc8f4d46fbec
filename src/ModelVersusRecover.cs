public class ModelVersusRecover : ModelBase<StaticVersusRecover>
{
    public ModelVersusRecover()
    {
    }

    public int recover
    {
        get
        {
            return GetInt("recover");
        }
    }
    public int adTime
    {
        get
        {
            // The table stores minutes, which are converted to seconds here.
            return GetInt("adTime")*60; //广告时长转为秒
        }
    }


}
