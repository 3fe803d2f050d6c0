/*
 * Wraps a HouseDAL for house records: writes, single lookups and deletes go straight through. The
 * two flag queries load the full list, filter on Flag, sort newest AddTime first and overwrite Id
 * with a 1-based position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentaDor.Random.MODEL;
using RentaDor.Random.DAL;

namespace RentaDor.Random.BLL
{
    public class HouseBLL
    {
        private HouseDAL dal = new HouseDAL();

        #region 数据表改变 Update

        public bool Update(string house)
        {
            return dal.Update(house);
        }


        #endregion

        #region 添加数据 Insert

        public bool Insert(T_House house)
        {
            return dal.Insert(house);
        }

        /// <summary>
        /// Hands the whole list to HouseDAL.Transaction in one call and, unlike Insert, returns
        /// nothing.
        /// </summary>
        public void Transaction(List<T_House> list)
        {
            dal.Transaction(list);
        }


        #endregion

        #region 查询数据 Select

        public T_House GetOne(string house)
        {
            return dal.GetOne(house);
        }



        public List<T_House> GetList()
        {
            return dal.GetList();
        }

        public List<T_House> GetListByFlagIsTrue()
        {

            // Loads every house, then filters and sorts in memory; OrderByDescending is stable, so
            // items with equal AddTime keep their GetList order.
            List<T_House> result = GetList().
                Where(temp => temp.Flag == true).
                OrderByDescending(temp => temp.AddTime).ToList();
            // Overwrites Id with the 1-based rank: items with AddTime 3, 1 and 2 get Ids 1, 3 and
            // 2. An empty result skips the loop.
            for (int i = 1; i <= result.Count; i++)
            {
                result[i - 1].Id = i;
            }
            return result;
        }
        public List<T_House> GetListByFlagIsFalse()
        {
            List<T_House> result = GetList().
                Where(temp => temp.Flag == false).
                OrderByDescending(temp => temp.AddTime).ToList();
            // Numbering restarts at 1 here, so the same Id can appear in both flag lists.
            for (int i = 1; i <= result.Count; i++)
            {
                result[i - 1].Id = i;
            }
            return result;
        }
        #endregion

        #region 删除list Delete

        public int Delete()
        {
            return dal.Delete();
        }
        public int Delete(string house)
        {
            return dal.Delete(house);
        }

        #endregion
    }
}
