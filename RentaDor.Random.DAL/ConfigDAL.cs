/*
 * Reads and writes the settings row of T_Config through OleHelper, and each call opens its own
 * connection. Both Update overloads target the row with ID 1 and report success only when exactly
 * one row changed. GetOne and GetList map the first returned row by column position, so the
 * table's columns must stay in the order ID, MaxNum, RegKey, Company, ReportName, CurrentCount,
 * NeedNum.
 */
#region

using System.Collections.Generic;
using RentaDor.Random.MODEL;

#endregion

namespace RentaDor.Random.DAL
{
    public class ConfigDAL
    {
        /// <summary>
        /// Writes every setting except CurrentCount. OleDb binds parameters by position rather than
        /// by name, so the order they are added here must match the order of the placeholders in
        /// the statement.
        /// </summary>
        public bool Update(T_Config config)
        {
            const string sql = "Update T_Config Set MaxNum=@MaxNum,RegKey=@RegKey,Company=@Company,ReportName=@ReportName,NeedNum=@NeedNum Where ID=1";

            var result = OleHelper.ExecuteNonQuery(
                sql,
                new System.Data.OleDb.OleDbParameter("@MaxNum", config.MaxNum),
                 new System.Data.OleDb.OleDbParameter("@RegKey", config.RegKey),
                  new System.Data.OleDb.OleDbParameter("@Company", config.Company),
                  new System.Data.OleDb.OleDbParameter("@ReportName", config.ReportName),
                  new System.Data.OleDb.OleDbParameter("@NeedNum", config.NeedNum)
                );

            // Any other count, such as zero when no row has ID 1, gives false.
            if (result == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes only CurrentCount and NeedNum and leaves the other settings untouched.
        /// </summary>
        public bool Update(int count,int neednum)
        {
            const string sql = "Update T_Config Set CurrentCount=@CurrentCount,NeedNum=@NeedNum Where ID=1";

            var result = OleHelper.ExecuteNonQuery(
                sql,
                new System.Data.OleDb.OleDbParameter("@CurrentCount", count),
                new System.Data.OleDb.OleDbParameter("@NeedNum", neednum)
                );

            if (result == 1)
            {
                return true;
            }
            return false;
        }

        public T_Config GetOne()
        {
            const string sql = "Select * From T_Config";

            var dt = OleHelper.ExecuteDataTable(sql);

            // An empty table throws here, because row 0 is read without a check.
            var r = dt.Rows[0];

            var model = new T_Config();
            model.Id = (int)r[0];
            model.MaxNum = (int)r[1];
            // Only the three text columns turn DBNull into an empty string. The integer columns
            // are cast directly and must hold non-null values.
            model.RegKey = (r[2] == System.DBNull.Value) ? "" : (string)r[2];
            model.Company = (r[3] == System.DBNull.Value) ? "" : (string)r[3];
            model.ReportName = (r[4] == System.DBNull.Value) ? "" : (string)r[4];
            model.CurrentCount = (int)r[5];
            model.NeedNum = (int)r[6];

            return model;
        }

        public List<T_Config> GetList()
        {
            const string sql = "Select * From T_Config";

            var dt = OleHelper.ExecuteDataTable(sql);

            // Only the first row is read, so the returned list holds exactly one item.
            var r = dt.Rows[0];

            var model = new T_Config();
            model.Id = (int)r[0];
            model.MaxNum = (int)r[1];
            model.RegKey = (r[2] == System.DBNull.Value) ? "" : (string)r[2];
            model.Company = (r[3] == System.DBNull.Value) ? "" : (string)r[3];
            model.ReportName = (r[4] == System.DBNull.Value) ? "" : (string)r[4];
            model.CurrentCount = (int)r[5];
            model.NeedNum = (int)r[6];

            var list = new List<T_Config>();
            list.Add(model);

            return list;
        }
    }
}
