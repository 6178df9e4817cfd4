using System;
using System.Data;
using Configuration;
using Npgsql;

namespace WBizLogics
{
    /// <summary>
    /// Gateway of the logic classes to the PostgreSQL database. Every call returns
    /// CEnum.ReturnCodes.SUCCESS, or CEnum.ReturnCodes.FAILURE with the error's message in rsErr.
    /// </summary>
    public static class CAccessGateway
    {
        /// <summary>
        /// Name of the logged in user, set by the caller; written to CREATED_BY and LAST_EDITED_BY.
        /// </summary>
        public static string msLoginName = string.Empty;

        /// <summary>
        /// Makes a text safe inside single quotes.
        /// </summary>
        public static string CompileSQL(string sText)
        {
            return sText.Replace("'", "''");
        }

        /// <summary>
        /// Counts the rows of a table that match the where clause.
        /// </summary>
        public static CEnum.ReturnCodes GetCount(string sTable, string sWhere, ref int riCount, ref string rsErr)
        {
            string sCount = string.Empty;
            CEnum.ReturnCodes eRet = GetFieldValue("COUNT(*)", sTable, sWhere, ref sCount, ref rsErr);
            if (eRet == CEnum.ReturnCodes.SUCCESS)
            {
                riCount = Convert.ToInt32(sCount);
            }
            return eRet;
        }

        /// <summary>
        /// Gives a field (or an expression) of the first matching row as text; "" when no row
        /// matches or the value is null.
        /// </summary>
        public static CEnum.ReturnCodes GetFieldValue(string sField, string sTable, string sWhere, ref string rsValue, ref string rsErr)
        {
            return GetScalar("SELECT " + sField + " FROM " + sTable + " WHERE " + sWhere + " LIMIT 1", ref rsValue, ref rsErr);
        }

        /// <summary>
        /// Hands out the value of a counter column and moves the counter on, in one statement.
        /// </summary>
        public static CEnum.ReturnCodes GetNextID(string sCounter, string sTable, ref int riNextId, ref string rsErr)
        {
            string sNextId = string.Empty;
            CEnum.ReturnCodes eRet = GetScalar("UPDATE " + sTable + " SET " + sCounter + " = " + sCounter + " + 1 RETURNING " + sCounter + " - 1", ref sNextId, ref rsErr);
            if (eRet == CEnum.ReturnCodes.SUCCESS && !int.TryParse(sNextId, out riNextId))
            {
                rsErr = "No " + sCounter + " in " + sTable + ".";
                eRet = CEnum.ReturnCodes.FAILURE;
            }
            return eRet;
        }

        /// <summary>
        /// Gives the database server's current date and time as yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public static CEnum.ReturnCodes GetDate(ref string rsDate, ref string rsErr)
        {
            return GetScalar("SELECT to_char(LOCALTIMESTAMP, 'YYYY-MM-DD HH24:MI:SS')", ref rsDate, ref rsErr);
        }

        /// <summary>
        /// Runs all statements in one transaction: all or nothing. rsaKeys is not read.
        /// </summary>
        public static CEnum.ReturnCodes ExecuteSQL(string[] saStatements, ref string[] rsaKeys, ref string rsErr)
        {
            try
            {
                using (NpgsqlConnection oConn = Open())
                using (NpgsqlTransaction oTran = oConn.BeginTransaction())
                {
                    foreach (string sStatement in saStatements)
                    {
                        using (NpgsqlCommand oCmd = new NpgsqlCommand(sStatement, oConn, oTran))
                        {
                            oCmd.ExecuteNonQuery();
                        }
                    }
                    oTran.Commit();
                }
                return CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return CEnum.ReturnCodes.FAILURE;
            }
        }

        /// <summary>
        /// Fills the caller's DataSet (a new one when null). Each entry is a table name, a comma
        /// and a query; "*" names the DataSet's first table. Columns come in upper case, the
        /// caller's own columns stay, and a row whose primary key is there already is updated.
        /// </summary>
        public static CEnum.ReturnCodes GetData(string[] saQueries, ref DataSet roDs, ref string rsErr)
        {
            try
            {
                if (roDs == null)
                {
                    roDs = new DataSet();
                }
                using (NpgsqlConnection oConn = Open())
                {
                    foreach (string sEntry in saQueries)
                    {
                        int iComma = sEntry.IndexOf(',');
                        string sTable = sEntry.Substring(0, iComma).Trim();
                        if (sTable == "*")
                        {
                            sTable = roDs.Tables.Count > 0 ? roDs.Tables[0].TableName : "Table";
                        }
                        DataTable oTable = roDs.Tables.Contains(sTable) ? roDs.Tables[sTable] : roDs.Tables.Add(sTable);

                        using (NpgsqlCommand oCmd = new NpgsqlCommand(sEntry.Substring(iComma + 1), oConn))
                        using (NpgsqlDataReader oReader = oCmd.ExecuteReader())
                        {
                            int[] aiColumn = new int[oReader.FieldCount];
                            for (int i = 0; i < oReader.FieldCount; i++)
                            {
                                string sColumn = oReader.GetName(i).ToUpperInvariant();
                                if (!oTable.Columns.Contains(sColumn))
                                {
                                    oTable.Columns.Add(sColumn, oReader.GetFieldType(i));
                                }
                                aiColumn[i] = oTable.Columns.IndexOf(sColumn);
                            }
                            while (oReader.Read())
                            {
                                object[] aoValues = new object[oTable.Columns.Count];
                                for (int i = 0; i < oReader.FieldCount; i++)
                                {
                                    aoValues[aiColumn[i]] = oReader.GetValue(i);
                                }
                                oTable.LoadDataRow(aoValues, true);
                            }
                        }
                    }
                }
                return CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return CEnum.ReturnCodes.FAILURE;
            }
        }

        private static CEnum.ReturnCodes GetScalar(string sSql, ref string rsValue, ref string rsErr)
        {
            try
            {
                using (NpgsqlConnection oConn = Open())
                using (NpgsqlCommand oCmd = new NpgsqlCommand(sSql, oConn))
                {
                    object oValue = oCmd.ExecuteScalar();
                    rsValue = (oValue == null || oValue == DBNull.Value) ? string.Empty : Convert.ToString(oValue);
                }
                return CEnum.ReturnCodes.SUCCESS;
            }
            catch (Exception ex)
            {
                rsErr = ex.Message;
                return CEnum.ReturnCodes.FAILURE;
            }
        }

        private static NpgsqlConnection Open()
        {
            NpgsqlConnection oConn = new NpgsqlConnection(CConnectionSetting.ConnectionString);
            oConn.Open();
            return oConn;
        }
    }
}
