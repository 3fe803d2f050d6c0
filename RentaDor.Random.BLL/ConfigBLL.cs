/*
 * Passes configuration reads and writes straight to its own ConfigDAL instance and adds no checks
 * of its own.
 */
using System;
using System.Collections.Generic;
using RentaDor.Random.MODEL;
using RentaDor.Random.DAL;

namespace RentaDor.Random.BLL
{
    public class ConfigBLL
    {
        ConfigDAL dal = new ConfigDAL();

        #region 数据表改变 Update
        public bool Update(T_Config config)
        {
            return dal.Update(config);
        }

        /// <summary>
        /// Overload that takes the two numbers directly instead of a T_Config; the bool it returns
        /// is whatever ConfigDAL reports.
        /// </summary>
        public bool Update(int count, int neednum)
        {
            return dal.Update(count, neednum);
        }
        #endregion

        #region 查询结果 Select

        public T_Config GetOne()
        {
            return dal.GetOne();
        }

        public List<T_Config> GetList()
        {
            return dal.GetList();
        }
        #endregion
    }
}
