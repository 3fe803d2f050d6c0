/*
 * Wraps a PersonDAL for person records keyed by cid, and most methods pass straight through. Each
 * query helper loads the full list, filters on Flag, Deleted or both, and sorts newest AddTime
 * first. It then overwrites Id with the 1-based position in that result. Those Ids are list
 * positions, so the same Id can show up in every filtered list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentaDor.Random.MODEL;
using RentaDor.Random.DAL;

namespace RentaDor.Random.BLL
{
    public class PersonBLL
    {
        private PersonDAL dal = new PersonDAL();


        #region 数据表改变 Update
         public bool Update(string cid)
         {
             return dal.Update(cid);
         }
         /// <summary>
         /// Takes the same cid argument as Update but is routed to PersonDAL.UpdateDel.
         /// </summary>
         public bool UpdateDel(string cid)
         {
             return dal.UpdateDel(cid);
         }
         #endregion

        #region 添加数据 Insert

         public bool Insert(T_Person person)
         {
             return dal.Insert(person);
         }

         public void Transaction(List<T_Person> list)
         {
             dal.Transaction(list);
         }
         /// <summary>
         /// Like Transaction, hands the whole list over in one call, but to
         /// PersonDAL.TransactionDel.
         /// </summary>
         public void TransactionDel(List<T_Person> list)
         {
             dal.TransactionDel(list);
         }

         #endregion

        #region 查询数据 Select

         public T_Person GetOne(string cid)
         {
             return dal.GetOne(cid);
         }

         public List<T_Person> GetList()
         {
             return dal.GetList();
         }

         /// <summary>
         /// Passes topN through untouched; zero or negative values are not checked here.
         /// </summary>
         public List<T_Person> GetList(int topN)
         {
             return dal.GetList(topN);
         }

         public List<T_Person> GetListByFlagIsTrue()
         {
             // Filters on Flag, then sorts with a stable descending AddTime sort, so equal
             // timestamps keep the order from GetList.
             List<T_Person> result = GetList().
                 Where(temp => temp.Flag == true).
                 OrderByDescending(temp => temp.AddTime).ToList();
             // Renumbers from 1: three matches added at times 5, 9 and 7 get Ids 3, 1 and 2.
             for (int i = 1; i <= result.Count; i++)
             {
                  result[i - 1].Id = i;
             }
             return result;
         }
         public List<T_Person> GetListByFlagIsFalse()
         {
             List<T_Person> result = GetList().
                 Where(temp => temp.Flag == false).
                 OrderByDescending(temp => temp.AddTime).ToList();
             for (int i = 1; i <= result.Count; i++)
             {
                 result[i - 1].Id = i;
             }
             return result;
         }
         public List<T_Person> GetListByDeletedIsTrue()
         {
             // Selects on Deleted alone, so flagged and unflagged persons both appear.
             List<T_Person> result = GetList().
                 Where(temp => temp.Deleted == true).
                 OrderByDescending(temp => temp.AddTime).ToList();
             for (int i = 1; i <= result.Count; i++)
             {
                 result[i - 1].Id = i;
             }
             return result;
         }
         public List<T_Person> GetListByDeletedIsFalse()
         {
             List<T_Person> result = GetList().
                 Where(temp => temp.Deleted == false).
                 OrderByDescending(temp => temp.AddTime).ToList();
             for (int i = 1; i <= result.Count; i++)
             {
                 result[i - 1].Id = i;
             }
             return result;
         }
         public List<T_Person> GetListByDeletedFlagIsFalse()
         {
             // Only persons with both Deleted and Flag false pass. This is the intersection of
             // GetListByDeletedIsFalse and GetListByFlagIsFalse, numbered independently of either.
             List<T_Person> result = GetList().
                 Where(temp => temp.Deleted == false && temp.Flag == false).
                 OrderByDescending(temp => temp.AddTime).ToList();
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
         public int Delete(string cid)
         {
             return dal.Delete(cid);
         }
        #endregion

        #region 帮助方法

         /// <summary>
         /// 数据库里面最后一个ID
         /// </summary>
         /// <returns></returns>
         public int GetMaxRndID()
         {
             // Reads from PersonDAL directly, not from the renumbered Ids that the list helpers
             // produce.
             return dal.GetMaxRndID();
         }
        #endregion
    }
}
