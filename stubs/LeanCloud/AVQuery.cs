// Stand-in for LeanCloud's query API: filters the objects saved on the server stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace LeanCloud
{
	/// <summary>
	/// Collects conditions on the saved values of one class. Each Where call adds to this query and returns it.
	/// </summary>
	public class AVQuery<T> where T : AVObject
	{
		readonly string className;
		readonly List<Func<AVObject, bool>> conditions = new List<Func<AVObject, bool>>();
		readonly List<string> described = new List<string>();
		string orderKey;
		/// <summary>
		/// Minus one means no limit, so a query without Limit returns every match here, whereas
		/// LeanCloud's server returns at most 100 results when no limit is given.
		/// </summary>
		int limit = -1;

		public AVQuery(string className)
		{
			this.className = className;
		}

		public AVQuery<T> WhereEqualTo(string key, object value)
		{
			return Where(key + " == " + value, o => Same(o.Value(key), value));
		}

		public AVQuery<T> WhereNotEqualTo(string key, object value)
		{
			return Where(key + " != " + value, o => !Same(o.Value(key), value));
		}

		public AVQuery<T> WhereGreaterThan(string key, object value)
		{
			return Where(key + " > " + value, o => o.Value(key) != null && Compare(o.Value(key), value) > 0);
		}

		public AVQuery<T> WhereLessThan(string key, object value)
		{
			return Where(key + " < " + value, o => o.Value(key) != null && Compare(o.Value(key), value) < 0);
		}

		public AVQuery<T> WhereNotContainedIn<TIn>(string key, IEnumerable<TIn> values)
		{
			var list = values.Cast<object>().ToList();
			return Where(key + " not in [" + string.Join(",", list) + "]", o => !list.Any(v => Same(o.Value(key), v)));
		}

		public AVQuery<T> OrderByDescending(string key)
		{
			orderKey = key;
			return this;
		}

		public AVQuery<T> Limit(int count)
		{
			limit = count;
			return this;
		}

		/// <summary>
		/// Filters stored records in memory and returns a task that is already complete, whereas
		/// LeanCloud's SDK sends the query to its server over the network.
		/// </summary>
		public Task<IEnumerable<T>> FindAsync()
		{
			Debug.Log("LeanCloud stand-in: find " + Describe());
			return Task.FromResult<IEnumerable<T>>(Matches());
		}

		public Task<int> CountAsync()
		{
			Debug.Log("LeanCloud stand-in: count " + Describe());
			return Task.FromResult(Matches().Count);
		}

		/// <summary>The task is faulted when no object of this class has that id.</summary>
		public Task<T> GetAsync(string objectId)
		{
			Debug.Log("LeanCloud stand-in: get " + className + " " + objectId);
			var found = AVObject.Stored(className).FirstOrDefault(o => o.ObjectId == objectId);
			if (found == null)
			{
				return Task.FromException<T>(new KeyNotFoundException("No " + className + " object with id " + objectId));
			}
			return Task.FromResult((T)found);
		}

		AVQuery<T> Where(string text, Func<AVObject, bool> condition)
		{
			described.Add(text);
			conditions.Add(condition);
			return this;
		}

		List<T> Matches()
		{
			IEnumerable<AVObject> found = AVObject.Stored(className).Where(o => conditions.All(c => c(o)));
			if (orderKey != null)
			{
				found = found.OrderByDescending(o => o.Value(orderKey), Comparer<object>.Create(CompareOrMissing));
			}
			if (limit >= 0)
			{
				found = found.Take(limit);
			}
			return found.Cast<T>().ToList();
		}

		string Describe()
		{
			return className + (described.Count > 0 ? " where " + string.Join(" and ", described) : "") + (orderKey != null ? " by " + orderKey + " desc" : "") + (limit >= 0 ? " limit " + limit : "");
		}

		static bool Same(object saved, object value)
		{
			if (saved == null || value == null)
			{
				return saved == value;
			}
			return IsNumber(saved) && IsNumber(value) ? Convert.ToDouble(saved) == Convert.ToDouble(value) : saved.Equals(value);
		}

		static int Compare(object saved, object value)
		{
			if (IsNumber(saved) && IsNumber(value))
			{
				return Convert.ToDouble(saved).CompareTo(Convert.ToDouble(value));
			}
			return Comparer.Default.Compare(saved, value);
		}

		/// <summary>Objects without the key sort below every value.</summary>
		static int CompareOrMissing(object a, object b)
		{
			if (a == null || b == null)
			{
				return (a == null ? 0 : 1) - (b == null ? 0 : 1);
			}
			return Compare(a, b);
		}

		static bool IsNumber(object value)
		{
			return value is int || value is long || value is float || value is double || value is short || value is byte || value is decimal;
		}
	}
}
