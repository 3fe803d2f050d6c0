/*
 * Maintains the T_House table of houses and their areas through OleHelper. Insert adds a house
 * with Flag false. Update later sets Flag true for one house, and Transaction does the same for a
 * batch, running every update in one database transaction. Reads map columns by position as House,
 * Area, Flag, AddTime, and the list form numbers items from 1 in returned order.
 */
#region

using System.Collections.Generic;
using RentaDor.Random.MODEL;

#endregion

namespace RentaDor.Random.DAL
{
    public class HouseDAL
    {
        /// <summary>
        /// Sets Flag true for rows whose House equals the argument, and returns true only when
        /// exactly one row matched.
        /// </summary>
        public bool Update(string house)
        {
            const string sql = "Update T_House Set Flag=true Where House=@House";

            var result = OleHelper.ExecuteNonQuery(
                sql,
                new System.Data.OleDb.OleDbParameter("@House", house)
                );

            if (result == 1)
            {
                return true;
            }
            return false;
        }

        public bool Insert(T_House house)
        {
            // Flag always starts false whatever the model holds, and AddTime is not written by
            // this statement.
            const string sql = "Insert Into T_House(House,Area,Flag) Values(@House,@Area,@Flag)";

            var result =
                OleHelper.ExecuteNonQuery(
                    sql,
                      new System.Data.OleDb.OleDbParameter("@House", house.House),
                      new System.Data.OleDb.OleDbParameter("@Area", house.Area),
                      new System.Data.OleDb.OleDbParameter("@Flag", false)
                    );

            if (result == 1)
            {
                return true;
            }
            return false;
        }

        public void Transaction(List<T_House> list)
        {
            // Builds one statement and one parameter array per house at the same index, so
            // ExecuteTransaction pairs sql[i] with parameters[i]. A null House becomes an empty
            // string.
            var sql = new string[list.Count];
            var parameters = new System.Data.OleDb.OleDbParameter[list.Count][];
            for (var i = 0; i < list.Count; i++)
            {
                sql[i] = "Update T_House Set Flag=true Where House=@House";
                parameters[i] = new[]
                {
                    new System.Data.OleDb.OleDbParameter("@House", list[i].House ?? "")
                };
            }

            // If any update throws, Commit is not reached and none of the batch is kept.
            OleHelper.ExecuteTransaction(sql, parameters);
        }

        public T_House GetOne(string house)
        {
            const string sql = "Select * From T_House Where House=@House";
            var dt = OleHelper.ExecuteDataTable(
                  sql,
                  new System.Data.OleDb.OleDbParameter("@House", house)
                );

            // Throws when no house matches, because row 0 is read without a check, and every
            // column is cast directly, so none may be DBNull.
            var r = dt.Rows[0];

            var model = new T_House();
            model.House = (string)r[0];
            model.Area = (string)r[1];
            model.Flag = (bool)r[2];
            model.AddTime = (System.DateTime)r[3];

            return model;
        }

        public List<T_House> GetList()
        {
            const string sql = "Select * From T_House";
            var dt = OleHelper.ExecuteDataTable(sql);

            // Id is not a stored column but the 1-based position in the result, so the third row
            // read gets Id 3.
            var Seq = 1;
            var list = new List<T_House>();

            foreach (System.Data.DataRow r in dt.Rows)
            {
                var model = new T_House();
                model.Id = Seq;
                model.House = (string)r[0];
                model.Area = (string)r[1];
                model.Flag = (bool)r[2];
                model.AddTime = (System.DateTime)r[3];
                list.Add(model);

                Seq++;
            }

            return list;
        }

        /// <summary>
        /// Removes all houses and returns how many rows were deleted.
        /// </summary>
        public int Delete()
        {
            const string sql = "Delete From T_House";

            return OleHelper.ExecuteNonQuery(sql);
        }

        public int Delete(string house)
        {
            const string sql = "Delete From T_House Where House=@House";

            return OleHelper.ExecuteNonQuery(sql, new System.Data.OleDb.OleDbParameter("@House", house));
        }
    }
}
