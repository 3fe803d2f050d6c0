/*
 * Exposes insert, lookup, list and delete for T_Result by delegating each call to its own
 * ResultDAL. Unlike the house and person wrappers, it does no filtering or renumbering.
 */
using System;
using System.Collections.Generic;
using RentaDor.Random.DAL;
using RentaDor.Random.MODEL;

namespace RentaDor.Random.BLL
{
    public class ResultBLL
    {
        ResultDAL dal = new ResultDAL();

        #region 添加数据 Insert

        public bool Insert(T_Result result)
        {
            return dal.Insert(result);
        }

        public void Transaction(List<T_Result> list)
        {
            dal.Transaction(list);
        }

        #endregion

        #region 查询数据 Select

        public T_Result GetOne(string cid)
        {
            return dal.GetOne(cid);
        }

        public List<T_Result> GetList()
        {
            return dal.GetList();
        }

        public List<T_Result> GetList(int topN)
        {
            return dal.GetList(topN);
        }

        #endregion

        #region 删除表 Delete

        /// <summary>
        /// Returns ResultDAL's int unchanged; this class has no single-record delete.
        /// </summary>
        public int Delete()
        {
            return dal.Delete();
        }

        #endregion
    }
}
