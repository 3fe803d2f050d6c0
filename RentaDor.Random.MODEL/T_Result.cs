/*
 * Mutable flat record combining fields named in T_Person (CID, RealName, Street, Weight) and
 * T_House (House, Area), plus its own Id and AddTime. It uses plain get/set properties and has no
 * validation.
 */
using System;
namespace RentaDor.Random.MODEL
{
	/// <summary>
	/// T_Result:实体类
	/// </summary>
	public class T_Result
	{
		public T_Result()
		{}
		#region Model
		/// <summary>
		/// This Id is separate from any T_Person or T_House Id, and nothing here copies or links
		/// them.
		/// </summary>
		private int _id;
		private string _cID;
		private string _realName;
		private string _street;
		private string _house;
		private string _area;
		private DateTime _addTime;
		private int _weight;
		public int Id
		{
			set{ _id=value;}
			get{return _id;}
		}
		public string CID
		{
			set{ _cID=value;}
			get{return _cID;}
		}
		public string RealName
		{
			set{ _realName=value;}
			get{return _realName;}
		}
		public string Street
		{
			set{ _street=value;}
			get{return _street;}
		}
		public string House
		{
			set{ _house=value;}
			get{return _house;}
		}
		public string Area
		{
			set{ _area=value;}
			get{return _area;}
		}
		public DateTime AddTime
		{
			set{ _addTime=value;}
			get{return _addTime;}
		}
		public int Weight
		{
			set{ _weight=value;}
			get{return _weight;}
		}
		#endregion Model

	}
}
