/*
 * Mutable entity for one person record: id, CID, name and street text, two bool flags, an integer
 * weight, an add time and RndID. Each value is a plain get/set property over a private field.
 */
using System;
namespace RentaDor.Random.MODEL
{
	/// <summary>
	/// T_Person:实体类
	/// </summary>
	public class T_Person
	{
		public T_Person()
		{}
		#region Model
		private int _id;
		private string _cID;
		private string _realName;
		private string _street;
		/// <summary>
		/// Flag and Deleted are independent bools, both false on a new instance. Nothing here ties
		/// them together.
		/// </summary>
		private bool _flag;
		private bool _deleted;
		private int _weight;
		private DateTime _addTime;
		private int _rndID;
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
		public bool Flag
		{
			set{ _flag=value;}
			get{return _flag;}
		}
		public bool Deleted
		{
			set{ _deleted=value;}
			get{return _deleted;}
		}
		public int Weight
		{
			set{ _weight=value;}
			get{return _weight;}
		}
		public DateTime AddTime
		{
			set{ _addTime=value;}
			get{return _addTime;}
		}
		public int RndID
		{
			set{ _rndID=value;}
			get{return _rndID;}
		}
		#endregion Model

	}
}
