/*
 * Stores and reads rows of T_Result through OleHelper, each pairing a person's CID, RealName and
 * Street with a House and Area. Insert adds one result at a time, and Transaction adds a batch in
 * one database transaction. AddTime is never written here and is only read back. Both GetList
 * forms return the newest AddTime first, with ties ordered by CID and items numbered from 1. Reads
 * map columns by position as CID, RealName, Street, House, Area, AddTime.
 */
#region

using System.Collections.Generic;
using RentaDor.Random.MODEL;

#endregion

namespace RentaDor.Random.DAL
{
    public class ResultDAL
    {
        /// <summary>
        /// Passes the model's values as they are, whereas Transaction replaces null strings with
        /// empty ones. Returns true only when exactly one row was added.
        /// </summary>
        public bool Insert(T_Result result)
        {
            const string sql = "Insert Into T_Result(CID,RealName,Street,House,Area) Values(@CID,@RealName,@Street,@House,@Area)";

            var i =
                OleHelper.ExecuteNonQuery(
                    sql,
                     new System.Data.OleDb.OleDbParameter("@CID", result.CID),
                     new System.Data.OleDb.OleDbParameter("@RealName", result.RealName),
                     new System.Data.OleDb.OleDbParameter("@Street", result.Street),
                     new System.Data.OleDb.OleDbParameter("@House", result.House),
                     new System.Data.OleDb.OleDbParameter("@Area", result.Area)
                    );

            if (i == 1)
            {
                return true;
            }
            return false;
        }

        public void Transaction(List<T_Result> list)
        {
            var sql = new string[list.Count];
            var parameters = new System.Data.OleDb.OleDbParameter[list.Count][];
            // Each insert gets its own statement and parameter array at the same index. The five
            // parameters follow placeholder order because OleDb binds by position.
            for (var i = 0; i < list.Count; i++)
            {
                sql[i] = "Insert Into T_Result(CID,RealName,Street,House,Area) Values(@CID,@RealName,@Street,@House,@Area)";
                parameters[i] = new[]
                {
                    new System.Data.OleDb.OleDbParameter("@CID", list[i].CID ?? ""),
                    new System.Data.OleDb.OleDbParameter("@RealName", list[i].RealName ?? ""),
                    new System.Data.OleDb.OleDbParameter("@Street", list[i].Street ?? ""),
                    new System.Data.OleDb.OleDbParameter("@House", list[i].House ?? ""),
                    new System.Data.OleDb.OleDbParameter("@Area", list[i].Area ?? "")
                };
            }

            // If any insert throws, Commit is skipped and none of the batch is kept.
            OleHelper.ExecuteTransaction(sql, parameters);
        }

        public T_Result GetOne(string cid)
        {
            const string sql = "Select * From T_Result Where CID=@CID";
            var dt = OleHelper.ExecuteDataTable(
                 sql,
                 new System.Data.OleDb.OleDbParameter("@CID", cid)
               );

            // Returns the first match only, and throws when the CID has no result row.
            var r = dt.Rows[0];

            var model = new T_Result();
            model.CID = (string)r[0];
            model.RealName = (string)r[1];
            model.Street = (string)r[2];
            model.House = (string)r[3];
            model.Area = (string)r[4];
            model.AddTime = (System.DateTime)r[5];

            return model;
        }

        public List<T_Result> GetList()
        {
            // The 1=1 filter selects every row. Ordering by AddTime descending and then CID
            // ascending puts rows with equal times in a fixed order.
            const string sql = "Select * From T_Result where 1=1 order by AddTime Desc,CID Asc";
            var dt = OleHelper.ExecuteDataTable(sql);

            var Seq = 1;
            var list = new List<T_Result>();

            foreach (System.Data.DataRow r in dt.Rows)
            {
                var model = new T_Result();
                // Id is the 1-based display position, so the newest row gets Id 1.
                model.Id = Seq;
                model.CID = (string)r[0];
                model.RealName = (string)r[1];
                model.Street = (string)r[2];
                model.House = (string)r[3];
                model.Area = (string)r[4];
                model.AddTime = (System.DateTime)r[5];
                list.Add(model);

                Seq++;
            }

            return list;
        }

        public List<T_Result> GetList(int topN)
        {
            // Uses the same order as GetList but keeps only topN rows. Jet's TOP also keeps any
            // extra rows that tie with the last one on AddTime and CID.
            var sql = "Select Top " + topN + " * From T_Result where 1=1 order by AddTime Desc,CID Asc";
            var dt = OleHelper.ExecuteDataTable(sql);

            var Seq = 1;
            var list = new List<T_Result>();

            foreach (System.Data.DataRow r in dt.Rows)
            {
                var model = new T_Result();
                model.Id = Seq;
                model.CID = (string)r[0];
                model.RealName = (string)r[1];
                model.Street = (string)r[2];
                model.House = (string)r[3];
                model.Area = (string)r[4];
                model.AddTime = (System.DateTime)r[5];
                list.Add(model);

                Seq++;
            }

            return list;
        }

        /// <summary>
        /// Clears every result and returns the number of rows removed.
        /// </summary>
        public int Delete()
        {
            const string sql = "Delete From T_Result";

            return OleHelper.ExecuteNonQuery(sql);
        }
    }
}
