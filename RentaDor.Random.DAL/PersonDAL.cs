/*
 * Maintains the T_Person table through OleHelper. Insert adds a person with Flag false and Deleted
 * true. Update and Transaction set Flag true, and Transaction also stores each person's RndID.
 * UpdateDel and TransactionDel set Deleted false, and TransactionDel also sets Flag and RndID.
 * GetList(topN) reads back only flagged people in RndID order, and GetMaxRndID returns one past
 * the largest stored RndID. Every read maps columns by position as CID, RealName, Street, Flag,
 * Deleted, Weight, AddTime, RndID.
 */
#region

using System.Collections.Generic;
using RentaDor.Random.MODEL;

#endregion

namespace RentaDor.Random.DAL
{
    public class PersonDAL
    {
        /// <summary>
        /// Sets Flag true for the person with this CID, and returns true only when exactly one row
        /// changed.
        /// </summary>
        public bool Update(string cid)
        {
            const string sql = "Update T_Person Set Flag=true Where CID=@CID";

            var result = OleHelper.ExecuteNonQuery(
                sql,
                new System.Data.OleDb.OleDbParameter("@CID", cid)
                );

            if (result == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets Deleted to false, the opposite of the value Insert writes, and leaves Flag as it
        /// is.
        /// </summary>
        public bool UpdateDel(string cid)
        {
            const string sql = "Update T_Person Set Deleted=false Where CID=@CID";

            var result = OleHelper.ExecuteNonQuery(
                sql,
                new System.Data.OleDb.OleDbParameter("@CID", cid)
                );

            if (result == 1)
            {
                return true;
            }
            return false;
        }

        public bool Insert(T_Person person)
        {
            // Flag and Deleted ignore the model and always start as false and true. The seven
            // parameters are added in placeholder order because OleDb binds by position.
            const string sql = "Insert Into T_Person(CID,RealName,Street,Flag,Deleted,Weight,RndID) Values(@CID,@RealName,@Street,@Flag,@Deleted,@Weight,@RndID)";

            var result =
                OleHelper.ExecuteNonQuery(
                    sql,
                      new System.Data.OleDb.OleDbParameter("@CID", person.CID),
                      new System.Data.OleDb.OleDbParameter("@RealName", person.RealName),
                      new System.Data.OleDb.OleDbParameter("@Street", person.Street),
                      new System.Data.OleDb.OleDbParameter("@Flag", false),
                      new System.Data.OleDb.OleDbParameter("@Deleted", true),
                      new System.Data.OleDb.OleDbParameter("@Weight", person.Weight),
                      new System.Data.OleDb.OleDbParameter("@RndID", person.RndID)
                    );

            if (result == 1)
            {
                return true;
            }
            return false;
        }

        public void Transaction(List<T_Person> list)
        {
            var sql = new string[list.Count];
            var parameters = new System.Data.OleDb.OleDbParameter[list.Count][];
            for (var i = 0; i < list.Count; i++)
            {
                // RndID is added before CID to match placeholder order, and swapping them would
                // bind each value to the wrong placeholder.
                sql[i] = "Update T_Person Set Flag=true,RndID=@RndID Where CID=@CID";
                parameters[i] = new[]
                {
                    new System.Data.OleDb.OleDbParameter("@RndID", list[i].RndID),
                    new System.Data.OleDb.OleDbParameter("@CID", list[i].CID ?? "")
                };
            }

            // All updates share one transaction, so either every person in the list is updated or,
            // if one statement throws, none are.
            OleHelper.ExecuteTransaction(sql, parameters);
        }

        public void TransactionDel(List<T_Person> list)
        {
            var sql = new string[list.Count];
            var parameters = new System.Data.OleDb.OleDbParameter[list.Count][];
            for (var i = 0; i < list.Count; i++)
            {
                // Works like Transaction but also sets Deleted false, so each listed person ends
                // with Deleted false, Flag true and the given RndID.
                sql[i] = "Update T_Person Set Deleted=false,Flag=true,RndID=@RndID Where CID=@CID";
                parameters[i] = new[]
                {
                    new System.Data.OleDb.OleDbParameter("@RndID", list[i].RndID),
                    new System.Data.OleDb.OleDbParameter("@CID", list[i].CID ?? "")
                };
            }

            OleHelper.ExecuteTransaction(sql, parameters);
        }

        public T_Person GetOne(string cid)
        {
            const string sql = "Select* From T_Person Where CID=@CID";

            var dt = OleHelper.ExecuteDataTable(
                  sql,
                  new System.Data.OleDb.OleDbParameter("@CID", cid)
                );

            // Throws when no person has this CID, because row 0 is read without a check. Every
            // column is cast directly, so none may be DBNull.
            var r = dt.Rows[0];

            var model = new T_Person();
            model.CID = (string)r[0];
            model.RealName = (string)r[1];
            model.Street = (string)r[2];
            model.Flag = (bool)r[3];
            model.Deleted = (bool)r[4];
            model.Weight = (int)r[5];
            model.AddTime = (System.DateTime) r[6];
            model.RndID = (int) r[7];

            return model;
        }

        public List<T_Person> GetList()
        {
            const string sql = "Select * From T_Person";

            var dt = OleHelper.ExecuteDataTable(sql);

            // Id is the 1-based position in this result, not a stored value.
            var Seq = 1;
            var list = new List<T_Person>();

            foreach (System.Data.DataRow r in dt.Rows)
            {
                var model = new T_Person();
                model.Id = Seq;
                model.CID = (string)r[0];
                model.RealName = (string)r[1];
                model.Street = (string)r[2];
                model.Flag = (bool)r[3];
                model.Deleted = (bool)r[4];
                model.Weight = (int)r[5];
                model.AddTime = (System.DateTime)r[6];
                model.RndID = (int)r[7];
                list.Add(model);

                Seq++;
            }

            return list;
        }

        public List<T_Person> GetList(int topN)
        {
            // Takes only rows with Flag true, smallest RndID first. Jet's TOP keeps rows tied with
            // the last one, so topN 3 over RndIDs 1, 2, 5, 5 returns four rows.
            var sql = "Select Top " + topN + " * From T_Person where Flag=true order by RndID Asc";

            var dt = OleHelper.ExecuteDataTable(sql);

            var Seq = 1;
            var list = new List<T_Person>();

            foreach (System.Data.DataRow r in dt.Rows)
            {
                var model = new T_Person();
                model.Id = Seq;
                model.CID = (string)r[0];
                model.RealName = (string)r[1];
                model.Street = (string)r[2];
                model.Flag = (bool)r[3];
                model.Deleted = (bool)r[4];
                model.Weight = (int)r[5];
                model.AddTime = (System.DateTime)r[6];
                model.RndID = (int)r[7];
                list.Add(model);

                Seq++;
            }

            return list;
        }

        /// <summary>
        /// Removes every person and returns the number of rows deleted.
        /// </summary>
        public int Delete()
        {
            const string sql = "Delete From T_Person";

            return OleHelper.ExecuteNonQuery(sql);
        }

        public int Delete(string cid)
        {
            const string sql = "Delete From T_Person Where CID=@CID";

            return OleHelper.ExecuteNonQuery(
                sql,
                new System.Data.OleDb.OleDbParameter("@CID", cid)
                );
        }

        /// <summary>
        /// Returns one past the largest RndID, or 0 when MAX finds no value. For example, stored
        /// values 1 to 40 give 41.
        /// </summary>
        public int GetMaxRndID()
        {
            return OleHelper.GetMaxID("T_Person", "RndID");
        }
    }
}
