using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace UtilityDiagnosticTool
{
    /// <summary>
    /// 对象关系映射透视
    /// </summary>
    public class ORM
    {
        #region lt转datatable

        /// <summary>
        /// list转datatable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static DataTable ToDataTable<T>(List<T> list)
        {
            // Builds one column per public property, named and typed after it. DataColumn does not
            // accept Nullable<T> types, so such a property gets a column of its underlying type and
            // a null value is stored as DBNull.
            DataTable dt = new DataTable();
            var type = typeof(T);
            var properties = new List<PropertyInfo>();
            // 遍历实体属性创建datatable的列
            Array.ForEach(type.GetProperties(), p =>
            {
                properties.Add(p);
                dt.Columns.Add(p.Name, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType);
            });
            foreach (var item in list)
            {
                var row = dt.NewRow();
                // 遍历实体属性创建datatable的数据行
                properties.ForEach(p => row[p.Name] = p.GetValue(item, null) ?? DBNull.Value);
                dt.Rows.Add(row);
            }
            return dt;
        }

        #region DataSet转List
        /// <summary>
        /// DataSet转List
        /// </summary>
        /// <typeparam name="T">对象类型</typeparam>
        /// <param name="p_Data">数据源</param>
        /// <returns>List</returns>
        public static List<T> DataSetToIList<T>(DataTable p_Data)
        {
            // Rows.Count is never negative, so only a null table returns null. An empty table
            // gives an empty list.
            if (p_Data == null || p_Data.Rows.Count < 0)
            {
                return null;
            }

            List<T> result = new List<T>();

            for (int j = 0; j < p_Data.Rows.Count; j++)
            {
                // T needs a public parameterless constructor for Activator.CreateInstance.
                T _t = (T)Activator.CreateInstance(typeof(T));
                PropertyInfo[] propertys = _t.GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    // Column and property names must match exactly, including case. Properties
                    // without a column keep their default.
                    for (int i = 0; i < p_Data.Columns.Count; i++)
                    {
                        // 属性与字段名称一致的进行赋值
                        if (pi.Name.Equals(p_Data.Columns[i].ColumnName))
                        {
                            // 数据库NULL值单独处理
                            if (p_Data.Rows[j][i] != DBNull.Value)
                            {
                                // The cell value is assigned without conversion, so its type must
                                // be assignable to the property type.
                                pi.SetValue(_t, p_Data.Rows[j][i], null);
                            }
                            else
                            {
                                // For a value-type property, reflection stores the type's default
                                // instead of null.
                                pi.SetValue(_t, null, null);
                            }
                            break;
                        }
                    }
                }
                result.Add(_t);
            }

            return result;
        }
        #endregion
        /// <summary>
        /// datatable转list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static List<T> DtToList<T>(DataTable dt)
        {
            // Every matched value is converted to the property's type, or assigned as its string
            // form to a string property. Columns.Contains ignores case, unlike the exact match in
            // DataSetToIList.
            List<T> list = new List<T>();
            foreach (DataRow row in dt.Rows)
            {
                T _t = (T)Activator.CreateInstance(typeof(T));
                PropertyInfo[] propertys = _t.GetType().GetProperties();
                foreach (PropertyInfo pi in propertys)
                {
                    if (dt.Columns.Contains(pi.Name))
                    {
                        object val = row[pi.Name];
                        // Empty strings and DBNull, whose ToString is empty, leave the property
                        // unchanged.
                        if (val.ToString() != "")
                        {
                            Type type = Nullable.GetUnderlyingType(pi.PropertyType) ?? pi.PropertyType;
                            pi.SetValue(_t, type == typeof(string) ? val.ToString() : Convert.ChangeType(val, type), null);
                        }
                    }
                }
                list.Add(_t);
            }

            return list;
        }
        #endregion
    }
}
