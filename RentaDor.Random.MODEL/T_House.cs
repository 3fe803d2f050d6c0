/*
 * Mutable entity for one house record: id, house and area text, a bool flag and an add time,
 * exposed through unchecked get/set properties.
 */
using System;
namespace RentaDor.Random.MODEL
{
	/// <summary>
	/// T_House:实体类
	/// </summary>
	public class T_House
	{
		public T_House()
		{}
		#region Model
		private int _id;
		private string _house;
		private string _area;
		private bool _flag;
		/// <summary>
		/// Holds DateTime.MinValue until it is set.
		/// </summary>
		private DateTime _addTime;
		public int Id
		{
			set{ _id=value;}
			get{return _id;}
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
		public bool Flag
		{
			set{ _flag=value;}
			get{return _flag;}
		}
		public DateTime AddTime
		{
			set{ _addTime=value;}
			get{return _addTime;}
		}
		#endregion Model

	}
}
