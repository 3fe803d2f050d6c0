/*
 * Mutable configuration entity: an id, company, key and report-name strings, and three integer
 * counts. Each value sits in a private field behind a plain get/set property with no checks.
 */
using System;
namespace RentaDor.Random.MODEL
{
	/// <summary>
	/// T_Config:实体类
	/// </summary>
	public class T_Config
	{
		public T_Config()
		{}
		#region Model
		private int _id;
		private string _company;
		private string _regKey;
		/// <summary>
		/// MaxNum, CurrentCount and NeedNum start at 0 and accept any int, including negatives.
		/// Nothing here relates them to each other.
		/// </summary>
		private int _maxNum;
		private string _reportName;
		private int _currentCount;
		private int _needNum;
		public int Id
		{
			set{ _id=value;}
			get{return _id;}
		}
		public string Company
		{
			set{ _company=value;}
			get{return _company;}
		}
		public string RegKey
		{
			set{ _regKey=value;}
			get{return _regKey;}
		}
		public int MaxNum
		{
			set{ _maxNum=value;}
			get{return _maxNum;}
		}
		public string ReportName
		{
			set{ _reportName=value;}
			get{return _reportName;}
		}
		public int CurrentCount
		{
			set{ _currentCount=value;}
			get{return _currentCount;}
		}
		public int NeedNum
		{
			set{ _needNum=value;}
			get{return _needNum;}
		}
		#endregion Model

	}
}
