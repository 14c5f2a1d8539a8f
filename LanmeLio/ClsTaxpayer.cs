/*
 * Stores, changes and reads taxpayer rows in an OLE DB database, mainly the person_info table,
 * along with the per-company salary tables and ID-change records that hang off a taxpayer's code.
 * Every public method opens its own connection from the stored connection string, runs
 * parameterized SQL in which each "?" is filled in the order AddParam is called, and closes the
 * connection in a finally block. Edit and Delete work inside one transaction, so a taxpayer row
 * and its rows in the salary, fixsalary and tempsalary tables change or roll back together. Bulk
 * import is the one multi-call flow: BeginBatchAdd opens a connection, BatchAdd is called once per
 * record with it, and EndBatchAdd closes it.
 */
using System;
using System.Data.OleDb;
using System.Data;

namespace LanmeLio
{
    /// <summary>
    /// All methods share the connection and command fields below, so one instance should run one
    /// call at a time, and nothing else should be called on it between BeginBatchAdd and
    /// EndBatchAdd.
    /// </summary>
    public class ClsTaxpayer
    {
        /// <summary>
        /// Each method replaces this connection, and most set it back to null when they finish.
        /// EndBatchAdd relies on it still holding the connection that BeginBatchAdd opened.
        /// </summary>
        OleDbConnection DbConn;
        /// <summary>
        /// Rebuilt at the start of each method and set to null in its finally block, so no command
        /// or parameter list carries over from one call to the next.
        /// </summary>
        OleDbCommand sCmd;
        /// <summary>
        /// Never changed after construction. Each method builds a fresh OleDbConnection from it.
        /// </summary>
        private string ConnString;

        public ClsTaxpayer(string ConnectionString)
        {
            ConnString = ConnectionString;
        }

        /// <summary>
        /// OLE DB binds "?" placeholders by position and ignores the parameter name, so the order
        /// of AddParam calls must match the order of the "?" marks in the SQL. A null value is sent
        /// as an empty string, so a null never reaches the database.
        /// </summary>
        private static void AddParam(OleDbCommand cmd, string value)
        {
            cmd.Parameters.AddWithValue("?", value ?? "");
        }

        /// <summary>
        /// Adds the eleven text values that Add, BatchAdd and Edit share, in the fixed order
        /// company, code, name, ID number, tax number, department, account, address, phone,
        /// annotation and sex. Both the insert column order and the Edit SET list are written to
        /// match this order, so any reordering here must be made in those statements too.
        /// </summary>
        private static void AddInsertParams(OleDbCommand cmd, ElveLor.TaxpayerInfo Info)
        {
            AddParam(cmd, Info.CompanyID);
            AddParam(cmd, Info.Code);
            AddParam(cmd, Info.Name);
            AddParam(cmd, Info.IDCard);
            AddParam(cmd, Info.TaxCardID);
            AddParam(cmd, Info.Department);
            AddParam(cmd, Info.Account);
            AddParam(cmd, Info.Address);
            AddParam(cmd, Info.Tel);
            AddParam(cmd, Info.Annotation);
            AddParam(cmd, Info.Sexy);
        }

        #region 添加纳税人信息
        /// <summary> 
        /// 添加纳税人信息
        /// </summary> 
        /// <returns>是否成功，成功返回true,失败返回false。</returns> 
        public bool Add(ElveLor.TaxpayerInfo Info, out string msg)
        {
            // The connection is created but opened only after the command is built, so an error
            // while building the SQL still reaches the finally block with a connection that can be
            // closed.
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            string sql;
            try
            {
                // Values go into person_info in table column order with no column list. The first
                // six "?" are company through department, then IsYear and IsDo as bool text, then
                // four "?" for account through annotation, then status 0, derate, nationality, ID
                // type, the birthday as a quoted yyyy-MM-dd literal, one "?" for sex, the grade
                // through rate numbers, and a final change flag of 0. Adding or moving a column in
                // the table breaks this statement.
                sql = "insert into person_info values (?,?,?,?,?,?," + Info.IsYear + "," + Info.IsDo + "," +
                "?,?,?,?,0,"
                + Info.Derate.ToString() + "," + Info.Nationality.ToString() + "," + Info.IDType.ToString() + ",'" + Info.Birthday.ToString("yyyy-MM-dd")
                + "',?," + Info.Grade.ToString() + "," + Info.Duty.ToString() + "," + Info.Business.ToString()
                + "," + Info.Ways.ToString() + "," + Info.Rate.ToString() + ",0)";
                sCmd.CommandText = sql;
                // Supplies eleven values for the eleven "?" above. Sex is last because its "?"
                // comes after the birthday.
                AddInsertParams(sCmd, Info);
                DbConn.Open();
                sCmd.ExecuteNonQuery();
                // Success means only that ExecuteNonQuery returned without throwing. A failure
                // such as a duplicate key is caught below and returned as false with the
                // provider's message.
                msg = "人员信息添加成功！";
                return true;
            }
            catch (Exception Exc)
            {
                msg = Exc.Message;
                return false;
            }
            finally
            {
                // This runs whether or not the insert succeeded. Open may have failed, but Close
                // is harmless on a connection that was never opened.
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }
        }
        #endregion

        #region 批量导入
        /// <summary>
        /// Opens one connection for a whole import and returns it to the caller, who passes it to
        /// every BatchAdd call. It also stays in the DbConn field so that EndBatchAdd can close it.
        /// </summary>
        public OleDbConnection BeginBatchAdd()
        {
            try
            {
                DbConn = new OleDbConnection(ConnString);
                DbConn.Open();
                return DbConn;
            }
            catch (Exception Exc)
            {
                throw Exc;
            }
        }

        /// <summary>
        /// Closes whatever DbConn holds now. If another method of this instance ran after
        /// BeginBatchAdd, the field has been set to null and this call throws.
        /// </summary>
        public void EndBatchAdd()
        {
            DbConn.Close();
        }

        /// <summary> 
        /// 添加纳税人信息
        /// </summary> 
        public void BatchAdd(ElveLor.TaxpayerInfo Info, bool AutoRecove, OleDbConnection dbConn)
        {
            // This works on the connection passed in, not on the field, and never opens or closes
            // it, so the caller keeps one open connection for the whole import.
            sCmd = new OleDbCommand();
            sCmd.Connection = dbConn;
            string sql;
            int iResult = 0;
            try
            {
                // With AutoRecove set, a record whose ID number matches a row with status 2 brings
                // that row back: its status returns to 0 and its department is updated, and no new
                // row is inserted.
                if (AutoRecove)
                {
                    // This matches on didnum alone with no company filter, so a status-2 row from
                    // any company with the same ID number is restored. If several rows match, all
                    // of them are restored.
                    sql = "update person_info set dstatus = 0,ddept = ? where didnum = ? and dstatus = 2 ";
                    sCmd.CommandText = sql;
                    sCmd.Parameters.Clear();
                    AddParam(sCmd, Info.Department);
                    AddParam(sCmd, Info.IDCard);
                    // The affected row count decides the next step. For example, one restored row
                    // gives 1 and the insert is skipped, while no match gives 0 and the record is
                    // inserted as new.
                    iResult = sCmd.ExecuteNonQuery();
                }

                // When AutoRecove is false, iResult keeps its starting value of 0, so every record
                // is inserted.
                if (iResult == 0)
                {
                    // The same positional insert as in Add. The parameter list is cleared first
                    // because the same command may still hold the two values from the restore
                    // update.
                    sql = "insert into person_info values (?,?,?,?,?,?," + Info.IsYear + "," + Info.IsDo + "," +
                                  "?,?,?,?,0,"
                                  + Info.Derate.ToString() + "," + Info.Nationality.ToString() + "," + Info.IDType.ToString() + ",'" + Info.Birthday.ToString("yyyy-MM-dd")
                                  + "',?," + Info.Grade.ToString() + "," + Info.Duty.ToString() + "," + Info.Business.ToString()
                                  + "," + Info.Ways.ToString() + "," + Info.Rate.ToString() + ",0)";
                    sCmd.CommandText = sql;
                    sCmd.Parameters.Clear();
                    AddInsertParams(sCmd, Info);
                    sCmd.ExecuteNonQuery();
                }
            }
            catch (Exception Exc) 
            {
                // If the update or insert fails, these lookups turn the failure into a clearer
                // message. They run on the same open batch connection, and the first check that
                // matches throws its own message in place of the provider's.
                try
                {
                    // This checks the ID number across all companies, so a matching person
                    // anywhere produces the duplicate-ID message, even when the real failure had
                    // another cause.
                    sql = "select count(*) from person_info where didnum = ?";
                    sCmd.CommandText = sql;
                    sCmd.Parameters.Clear();
                    AddParam(sCmd, Info.IDCard);
                    if (Convert.ToInt32(sCmd.ExecuteScalar()) > 0)
                        throw new Exception("证照号码重复");

                    // The employee code only has to be unique within one company, so this check
                    // filters by both code and company.
                    sql = "select count(*) from person_info where dcode = ? and dcompany = ?";
                    sCmd.CommandText = sql;
                    sCmd.Parameters.Clear();
                    AddParam(sCmd, Info.Code);
                    AddParam(sCmd, Info.CompanyID);
                    if (Convert.ToInt32(sCmd.ExecuteScalar()) > 0)
                        throw new Exception("工号重复");

                    // This fails when no department with this code exists for the company. Here
                    // the count must be zero, where the two checks above look for a count above
                    // zero.
                    sql = "select count(*) from department_info where did = ? and dcompany = ?";
                    sCmd.CommandText = sql;
                    sCmd.Parameters.Clear();
                    AddParam(sCmd, Info.Department);
                    AddParam(sCmd, Info.CompanyID);
                    if (Convert.ToInt32(sCmd.ExecuteScalar()) == 0)
                        throw new Exception("部门代码不合法");

                    // None of the checks matched, so the original exception is thrown again for
                    // the caller to report.
                    throw Exc;
                }
                catch (Exception newExc)
                {
                    throw newExc;
                }
            }
        }
        #endregion

        #region 修改纳税人信息
        /// <summary> 
        /// 修改纳税人信息
        /// </summary> 
        /// <returns>是否成功，成功返回true,失败返回false。</returns> 
        public bool Edit(string ID, ElveLor.TaxpayerInfo Info, out string msg)
        {
            string sql;
            // Filled only when the code changes. It lists the salary-structure ids that name the
            // per-company salary tables.
            DataTable Table = new DataTable();

            DbConn = new OleDbConnection(ConnString);
            DbConn.Open();
            OleDbDataAdapter MyCommand;
            // The person_info update and all salary-table renames run in this one transaction, so
            // a failure in any of them undoes all of them.
            OleDbTransaction Tran = DbConn.BeginTransaction();
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            sCmd.Transaction = Tran;
            try
            {
                // This finds the row by its old code ID together with the new company, and it sets
                // dchange to 1. IsYear, IsDo and the numeric fields are written into the SQL text,
                // while the eleven text fields go in as "?" in AddInsertParams order.
                sql = "update person_info set dcompany=?,dcode=?,dname=?," +
                "didnum=?,dtaxnum=?,ddept=?,dstat=" + Info.IsYear + "," +
                "disdo=" + Info.IsDo + ",daccount=?,daddress=?,dtel=?,dderate=" + Info.Derate.ToString() + ",annotation=?," +
                "dnationality=" + Info.Nationality.ToString() + ",didtype=" + Info.IDType.ToString() + ",dbirth='" + Info.Birthday.ToString("yyyy-MM-dd") +
                "',dsexy=?,dgrade=" + Info.Grade.ToString() + ",dduty=" + Info.Duty.ToString() + ",dbusiness=" + Info.Business.ToString() + ",dways=" + Info.Ways.ToString() + ",drate=" + Info.Rate.ToString() + ",dchange=1 where dcode=? and dcompany=?";
                sCmd.CommandText = sql;
                // Eleven values fill the SET placeholders. The next two fill the WHERE clause with
                // the old code, then the company.
                AddInsertParams(sCmd, Info);
                AddParam(sCmd, ID);
                AddParam(sCmd, Info.CompanyID);
                sCmd.ExecuteNonQuery();

                // The comparison ignores surrounding spaces, so " A01" renamed to "A01" is treated
                // as unchanged and the salary tables are left alone.
                if (ID.Trim() != Info.Code.Trim())
                {
                    // This lookup uses its own connection outside the transaction. The data
                    // adapter opens and closes that connection itself during Fill.
                    OleDbConnection mConn = new OleDbConnection(ConnString);
                    sql = "select did from salarystruct_info where dcompany=?";
                    MyCommand = new OleDbDataAdapter(sql, mConn);
                    AddParam(MyCommand.SelectCommand, Info.CompanyID);
                    MyCommand.Fill(Table);
                    mConn.Close();
                    mConn = null;

                    for (int j = 0; j < Table.Rows.Count; j++)
                    {
                        // Table names are built from the company and the structure id. For
                        // example, company "01" with did "3" updates salary013, and the next two
                        // steps update fixsalary013 and tempsalary013, moving their rows from the
                        // old code to the new one.
                        sql = "update salary" + Info.CompanyID + Table.Rows[j][0].ToString() + " set taxpayer=? where taxpayer=?";
                        sCmd.CommandText = sql;
                        sCmd.Parameters.Clear();
                        AddParam(sCmd, Info.Code);
                        AddParam(sCmd, ID);
                        sCmd.ExecuteNonQuery();

                        sql = "update fixsalary" + Info.CompanyID + Table.Rows[j][0].ToString() + " set taxpayer=? where taxpayer=?";
                        sCmd.CommandText = sql;
                        sCmd.Parameters.Clear();
                        AddParam(sCmd, Info.Code);
                        AddParam(sCmd, ID);
                        sCmd.ExecuteNonQuery();

                        sql = "update tempsalary" + Info.CompanyID + Table.Rows[j][0].ToString() + " set taxpayer=? where taxpayer=?";
                        sCmd.CommandText = sql;
                        sCmd.Parameters.Clear();
                        AddParam(sCmd, Info.Code);
                        AddParam(sCmd, ID);
                        sCmd.ExecuteNonQuery();
                    }
                }
                // Commits only after person_info and every salary table have been updated. Any
                // exception before this point goes to the rollback below.
                Tran.Commit();
                msg = "人员信息修改成功！";
                return true;
            }
            catch (Exception Exc)
            {
                // Undoes the person_info update and any salary-table renames already done, then
                // reports the provider's message as false.
                Tran.Rollback();
                msg = Exc.Message;
                return false;
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                MyCommand = null;
                Table = null;
                Tran = null;
                DbConn = null;
            }
        }
        #endregion

        #region 删除人员信息
        /// <summary> 
        /// 删除人员信息。
        /// </summary> 
        /// <returns>是否成功，成功返回true,失败返回false。</returns> 
        public bool Delete(string Company, string dID, out string msg)
        {
            string sql;
            DataTable Table = new DataTable();

            DbConn = new OleDbConnection(ConnString);
            DbConn.Open();
            OleDbDataAdapter MyCommand;
            // As in Edit, the person row and every dependent salary row are removed together or
            // not at all.
            OleDbTransaction Tran = DbConn.BeginTransaction();
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            sCmd.Transaction = Tran;
            try
            {
                // Removes the row outright instead of setting its status, and succeeds even when
                // no row matches the company and code.
                sql = "delete from person_info where dcode=? and dcompany=?";
                sCmd.CommandText = sql;
                AddParam(sCmd, dID);
                AddParam(sCmd, Company);
                sCmd.ExecuteNonQuery();

                //同时删除相关人员表
                OleDbConnection mConn = new OleDbConnection(ConnString);
                // The structure list for the company is read on a separate connection outside the
                // transaction. It gives the suffixes of the per-structure salary tables.
                sql = "select did from salarystruct_info where dcompany=?";
                MyCommand = new OleDbDataAdapter(sql, mConn);
                AddParam(MyCommand.SelectCommand, Company);
                MyCommand.Fill(Table);
                mConn.Close();
                mConn = null;

                for (int j = 0; j < Table.Rows.Count; j++)
                {
                    // For each structure id, rows for this taxpayer are deleted from salary,
                    // fixsalary and tempsalary tables named by company plus id. For example,
                    // company "01" and did "3" give salary013.
                    sql = "delete from salary" + Company + Table.Rows[j][0].ToString() + " where taxpayer=?";
                    sCmd.CommandText = sql;
                    sCmd.Parameters.Clear();
                    AddParam(sCmd, dID);
                    sCmd.ExecuteNonQuery();

                    sql = "delete from fixsalary" + Company + Table.Rows[j][0].ToString() + " where taxpayer=?";
                    sCmd.CommandText = sql;
                    sCmd.Parameters.Clear();
                    AddParam(sCmd, dID);
                    sCmd.ExecuteNonQuery();

                    sql = "delete from tempsalary" + Company + Table.Rows[j][0].ToString() + " where taxpayer=?";
                    sCmd.CommandText = sql;
                    sCmd.Parameters.Clear();
                    AddParam(sCmd, dID);
                    sCmd.ExecuteNonQuery();
                }
                // A missing salary table makes its delete throw, and the whole delete, including
                // the person_info row, is then rolled back.
                Tran.Commit();
                msg = "纳税人信息删除成功！";
                return true;
            }
            catch (Exception Exc)
            {
                Tran.Rollback();
                msg = Exc.Message;
                return false;
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                MyCommand = null;
                Table = null;
                Tran = null;
                DbConn = null;
            }
        }
        #endregion

        #region 修改纳税人状态
        /// <summary> 
        /// 锁定/解锁人员信息。
        /// </summary> 
        /// <param name="Company">公司代码</param>
        /// <param name="dID">要锁定的人员代码</param>
        /// <returns>是否成功，成功返回true,失败返回false。</returns> 
        public bool ChangeStatus(string Company, string dID, int Status, out string msg)
        {
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            string sql;

            try
            {
                // The status number is written into the SQL as text. dchange is set to 1 for every
                // status except 2, which sets dchange to 2.
                sql = "update person_info set dstatus=" + Status.ToString() + ",dchange=1 where dcompany=? and dcode=?";
                if (Status == 2)
                    sql = "update person_info set dstatus=" + Status.ToString() + ",dchange=2 where dcompany=? and dcode=?";
                sCmd.CommandText = sql;
                // Company comes first here because the WHERE clause lists dcompany before dcode,
                // unlike Edit and Delete.
                AddParam(sCmd, Company);
                AddParam(sCmd, dID);

                DbConn.Open();
                sCmd.ExecuteNonQuery();
                // The same success message is returned for every status value. The method returns
                // true even when no row matches.
                msg = "人员信息锁定成功！";
                return true;
            }
            catch (Exception Exc)
            {
                msg = Exc.Message;
                return false;
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }
        }
        #endregion

        #region 取指定纳税人信息
        /// <summary> 
        /// 取纳税人的所有信息。
        /// </summary> 
        /// <param name="Company">公司代码</param>
        /// <param name="dID">人员代码</param>
        /// <returns>纳税人信息</returns> 
        public ElveLor.TaxpayerInfo GetTaxPayer(string Company, string dID)
        {
            string sql;
            ElveLor.TaxpayerInfo Info = new ElveLor.TaxpayerInfo();
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;

            try
            {
                // Reads every column of the matching row. The reader below depends on the table's
                // column order for two of them.
                sql = "select * from person_info where dcompany=? and dcode=?";
                sCmd.CommandText = sql;
                AddParam(sCmd, Company);
                AddParam(sCmd, dID);
                DbConn.Open();
                OleDbDataReader reader = sCmd.ExecuteReader();
                // If several rows match, each one overwrites Info and the last one wins. If none
                // match, the default TaxpayerInfo is returned and not null.
                while (reader.Read())
                {
                    Info.CompanyID = reader["dcompany"].ToString();
                    Info.Code = reader["dcode"].ToString();
                    Info.Name = reader["dname"].ToString();
                    Info.IDCard = reader["didnum"].ToString();
                    Info.TaxCardID = reader["dtaxnum"].ToString();
                    Info.Department = reader["ddept"].ToString();
                    // Columns 6 and 7, counted from zero, are read by position. They are the
                    // seventh and eighth columns, where the insert writes IsYear and IsDo.
                    Info.IsYear = reader.GetBoolean(6);
                    Info.IsDo = reader.GetBoolean(7);
                    Info.Account = reader["daccount"].ToString();
                    Info.Address = reader["daddress"].ToString();
                    Info.Tel = reader["dtel"].ToString();
                    Info.Annotation = reader["annotation"].ToString();
                    // Status goes through its string form, while the casts below need the column
                    // to hold exactly an int or a decimal. Any other stored type throws
                    // InvalidCastException.
                    Info.Status = int.Parse(reader["dstatus"].ToString());
                    Info.Nationality = (int)reader["dnationality"];
                    Info.IDType = (int)reader["didtype"];
                    Info.Birthday = Convert.ToDateTime(reader["dbirth"]);
                    Info.Sexy = reader["dsexy"].ToString();
                    Info.Grade = (int)reader["dgrade"];
                    Info.Duty = (int)reader["dduty"];
                    Info.Business = (int)reader["dbusiness"];
                    Info.Ways = (int)reader["dways"];
                    Info.Rate = (decimal)reader["drate"];
                    Info.Derate = (decimal)reader["dderate"];
                }
                return Info;
            }
            catch (Exception Exc)
            {
                // Only the message is kept. The original exception type and stack are not passed
                // on to the caller.
                throw new Exception(Exc.Message);
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }
        }
        #endregion

        #region 取得所有人员信息
        /// <summary> 
        /// 取得所有人员信息。
        /// </summary> 
        /// <param name="Company">公司代码</param>
        /// <param name="Deleted">是否包含已经删除的人员</param>
        /// <returns>人员信息集合</returns> 
        public ElveLor.TaxpayerInfoCollection LoadTaxPayer(string Company, bool Deleted)
        {
            // Passes empty strings so that no department or code filter is added, and
            // unlocked-only is off.
            return LoadTaxPayer(Company, Deleted, false, "", "");
        }

        public ElveLor.TaxpayerInfoCollection LoadTaxPayer(string Company, bool Deleted, string Department)
        {
            return LoadTaxPayer(Company, Deleted, false, Department, "");
        }

        public ElveLor.TaxpayerInfoCollection LoadTaxPayer(string Company, bool Deleted, bool OnlyUnLocked, string Department)
        {
            return LoadTaxPayer(Company, Deleted, OnlyUnLocked, Department, "");
        }

        /// <summary>
        /// Returns only people whose department exists in department_info for the same company,
        /// because the query joins the two tables. People without a matching department never
        /// appear here.
        /// </summary>
        public ElveLor.TaxpayerInfoCollection LoadTaxPayer(string Company, bool Deleted, bool OnlyUnLocked, string Department, string taxPayer)
        {
            string sql;
            ElveLor.TaxpayerInfoCollection Collection = new ElveLor.TaxpayerInfoCollection();
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            try
            {
                // By default only rows with status below 2 are returned. Deleted switches to
                // status 2 only.
                sql = "select p.*,d.dname as deptname from person_info p,department_info d where p.ddept=d.did and d.dcompany=? and p.dstatus<2 and p.dcompany=?";
                if (Deleted)
                {
                    sql = "select p.*,d.dname as deptname from person_info p,department_info d where p.ddept=d.did and d.dcompany=? and p.dstatus=2 and p.dcompany=?";
                }
                // This is checked after Deleted, so when both flags are true, only status-0 rows
                // come back.
                if (OnlyUnLocked)
                {
                    sql = "select p.*,d.dname as deptname from person_info p,department_info d where p.ddept=d.did and d.dcompany=? and p.dstatus=0 and p.dcompany=?";
                }
                // The two "?" in the base query both take the company, first for d.dcompany and
                // then for p.dcompany.
                AddParam(sCmd, Company);
                AddParam(sCmd, Company);
                // An empty string turns off a filter. Each filter that is on adds its "?" and
                // value in the same order, after the two company values.
                if (Department != "")
                {
                    sql = sql + " and p.ddept=?";
                    AddParam(sCmd, Department);
                }
                if (taxPayer != "")
                {
                    sql = sql + " and p.dcode=?";
                    AddParam(sCmd, taxPayer);
                }
                // Rows come back sorted by code, as text.
                sql += " order by p.dcode";
                sCmd.CommandText = sql;
                DbConn.Open();
                OleDbDataReader reader = sCmd.ExecuteReader();
                while (reader.Read())
                {
                    ElveLor.TaxpayerInfo newInfo = new ElveLor.TaxpayerInfo();
                    newInfo.CompanyID = reader["dcompany"].ToString();
                    newInfo.Code = reader["dcode"].ToString();
                    newInfo.Name = reader["dname"].ToString();
                    newInfo.IDCard = reader["didnum"].ToString();
                    newInfo.TaxCardID = reader["dtaxnum"].ToString();
                    newInfo.Department = reader["ddept"].ToString();
                    newInfo.DepartmentName = reader["deptname"].ToString();
                    // The added deptname column comes after p.*, so positions 6 and 7 still refer
                    // to person_info columns.
                    newInfo.IsYear = reader.GetBoolean(6);
                    newInfo.IsDo = reader.GetBoolean(7);
                    newInfo.Account = reader["daccount"].ToString();
                    newInfo.Address = reader["daddress"].ToString();
                    newInfo.Tel = reader["dtel"].ToString();
                    newInfo.Annotation = reader["annotation"].ToString();
                    newInfo.Status = int.Parse(reader["dstatus"].ToString());
                    newInfo.Derate = decimal.Parse(reader["dderate"].ToString());
                    newInfo.Nationality = (int)reader["dnationality"];
                    newInfo.IDType = (int)reader["didtype"];
                    newInfo.Birthday = Convert.ToDateTime(reader["dbirth"]);
                    newInfo.Sexy = reader["dsexy"].ToString();
                    newInfo.Grade = (int)reader["dgrade"];
                    newInfo.Duty = (int)reader["dduty"];
                    newInfo.Business = (int)reader["dbusiness"];
                    newInfo.Ways = (int)reader["dways"];
                    newInfo.Rate = (decimal)reader["drate"];
                    Collection.Add(newInfo);
                }
                return Collection;
            }
            catch
            {
                // Any failure, including a bad cast in one row, returns null instead of a partial
                // list, so callers must check for null.
                return null;
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }
        }
        /// <summary>
        /// Reads person_info alone with no department join and no status filter, so rows with any
        /// status or department come back, and DepartmentName stays unset.
        /// </summary>
        public ElveLor.TaxpayerInfoCollection LoadTaxPayerEx(string Company, string Department, string taxPayer)
        {
            string sql;
            ElveLor.TaxpayerInfoCollection Collection = new ElveLor.TaxpayerInfoCollection();
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            try
            {
                // The company value is always first. The department and code filters follow only
                // when they are not empty.
                sql = "select * from person_info where dcompany=?";
                AddParam(sCmd, Company);

                if (Department != "")
                {
                    sql = sql + " and ddept=?";
                    AddParam(sCmd, Department);
                }
                if (taxPayer != "")
                {
                    sql = sql + " and dcode=?";
                    AddParam(sCmd, taxPayer);
                }
                sql += " order by dcode";
                sCmd.CommandText = sql;
                DbConn.Open();
                OleDbDataReader reader = sCmd.ExecuteReader();
                while (reader.Read())
                {
                    ElveLor.TaxpayerInfo newInfo = new ElveLor.TaxpayerInfo();
                    newInfo.CompanyID = reader["dcompany"].ToString();
                    newInfo.Code = reader["dcode"].ToString();
                    newInfo.Name = reader["dname"].ToString();
                    newInfo.IDCard = reader["didnum"].ToString();
                    newInfo.TaxCardID = reader["dtaxnum"].ToString();
                    newInfo.Department = reader["ddept"].ToString();
                    newInfo.IsYear = reader.GetBoolean(6);
                    newInfo.IsDo = reader.GetBoolean(7);
                    newInfo.Account = reader["daccount"].ToString();
                    newInfo.Address = reader["daddress"].ToString();
                    newInfo.Tel = reader["dtel"].ToString();
                    newInfo.Annotation = reader["annotation"].ToString();
                    newInfo.Status = int.Parse(reader["dstatus"].ToString());
                    newInfo.Derate = decimal.Parse(reader["dderate"].ToString());
                    newInfo.Nationality = (int)reader["dnationality"];
                    newInfo.IDType = (int)reader["didtype"];
                    newInfo.Birthday = Convert.ToDateTime(reader["dbirth"]);
                    newInfo.Sexy = reader["dsexy"].ToString();
                    newInfo.Grade = (int)reader["dgrade"];
                    newInfo.Duty = (int)reader["dduty"];
                    newInfo.Business = (int)reader["dbusiness"];
                    newInfo.Ways = (int)reader["dways"];
                    newInfo.Rate = (decimal)reader["drate"];
                    Collection.Add(newInfo);
                }
                return Collection;
            }
            catch (Exception Exc)
            {
                throw new Exception(Exc.Message);
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }
        }
        /// <summary>
        /// The two updates share one connection but no transaction, so if the second one fails, the
        /// reset of dchange already done stays in place.
        /// </summary>
        public void ResetTaxPayerChange(string Company)
        {
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            try
            {
                // Sets the dchange marker back to 0 for every person in the company.
                // LoadTaxPayerEx(Company) returns this marker as UpStatus.
                string sql = "update person_info set dchange = 0 where dcompany=?";
                sCmd.CommandText = sql;
                AddParam(sCmd, Company);
                DbConn.Open();
                sCmd.ExecuteNonQuery();
                // The same company value is matched against TAXPAYERID in foreigner_Info, and the
                // parameters are cleared so that only that one value is bound.
                sql = "update foreigner_Info set status = 0 where TAXPAYERID = ?";
                sCmd.CommandText = sql;
                sCmd.Parameters.Clear();
                AddParam(sCmd, Company);
                sCmd.ExecuteNonQuery();
            }
            catch (Exception Exc)
            {
                throw new Exception(Exc.Message);
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }
        }
       
        /// <summary>
        /// Returns the company's rows whose dchange is below 3, together with that value in
        /// UpStatus. After ResetTaxPayerChange sets every dchange to 0, all of the company's rows
        /// still pass this filter.
        /// </summary>
        public ElveLor.TaxpayerInfoCollection LoadTaxPayerEx(string Company)
        {
            string sql;
            ElveLor.TaxpayerInfoCollection Collection = new ElveLor.TaxpayerInfoCollection();
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            try
            {
                sql = "select * from person_info where dcompany=? and dchange<3";
                sql += " order by dcode";
                sCmd.CommandText = sql;
                AddParam(sCmd, Company);
                DbConn.Open();
                OleDbDataReader reader = sCmd.ExecuteReader();
                while (reader.Read())
                {
                    ElveLor.TaxpayerInfo newInfo = new ElveLor.TaxpayerInfo();
                    newInfo.CompanyID = reader["dcompany"].ToString();
                    newInfo.Code = reader["dcode"].ToString();
                    newInfo.Name = reader["dname"].ToString();
                    newInfo.IDCard = reader["didnum"].ToString();
                    newInfo.TaxCardID = reader["dtaxnum"].ToString();
                    newInfo.Department = reader["ddept"].ToString();
                    newInfo.IsYear = reader.GetBoolean(6);
                    newInfo.IsDo = reader.GetBoolean(7);
                    newInfo.Account = reader["daccount"].ToString();
                    newInfo.Address = reader["daddress"].ToString();
                    newInfo.Tel = reader["dtel"].ToString();
                    newInfo.Annotation = reader["annotation"].ToString();
                    newInfo.Status = int.Parse(reader["dstatus"].ToString());
                    newInfo.Derate = decimal.Parse(reader["dderate"].ToString());
                    newInfo.Nationality = (int)reader["dnationality"];
                    newInfo.IDType = (int)reader["didtype"];
                    newInfo.Birthday = Convert.ToDateTime(reader["dbirth"]);
                    newInfo.Sexy = reader["dsexy"].ToString();
                    newInfo.Grade = (int)reader["dgrade"];
                    newInfo.Duty = (int)reader["dduty"];
                    newInfo.Business = (int)reader["dbusiness"];
                    newInfo.Ways = (int)reader["dways"];
                    newInfo.Rate = (decimal)reader["drate"];
                    // The cast needs dchange to be stored as an int. Any other type throws and is
                    // rethrown with its message.
                    newInfo.UpStatus = (int)reader["dchange"];
                    Collection.Add(newInfo);
                }
                return Collection;
            }
            catch (Exception Exc)
            {
                throw new Exception(Exc.Message);
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }
        }

        /// <summary>
        /// Like LoadTaxPayerEx(Company) but with no dchange filter, so every row of the company
        /// comes back with its UpStatus.
        /// </summary>
        public ElveLor.TaxpayerInfoCollection LoadTaxPayerAll(string Company)
        {
            string sql;
            ElveLor.TaxpayerInfoCollection Collection = new ElveLor.TaxpayerInfoCollection();
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            try
            {
                sql = "select * from person_info where dcompany=?";
                sql += " order by dcode";
                sCmd.CommandText = sql;
                AddParam(sCmd, Company);
                DbConn.Open();
                OleDbDataReader reader = sCmd.ExecuteReader();
                while (reader.Read())
                {
                    ElveLor.TaxpayerInfo newInfo = new ElveLor.TaxpayerInfo();
                    newInfo.CompanyID = reader["dcompany"].ToString();
                    newInfo.Code = reader["dcode"].ToString();
                    newInfo.Name = reader["dname"].ToString();
                    newInfo.IDCard = reader["didnum"].ToString();
                    newInfo.TaxCardID = reader["dtaxnum"].ToString();
                    newInfo.Department = reader["ddept"].ToString();
                    newInfo.IsYear = reader.GetBoolean(6);
                    newInfo.IsDo = reader.GetBoolean(7);
                    newInfo.Account = reader["daccount"].ToString();
                    newInfo.Address = reader["daddress"].ToString();
                    newInfo.Tel = reader["dtel"].ToString();
                    newInfo.Annotation = reader["annotation"].ToString();
                    newInfo.Status = int.Parse(reader["dstatus"].ToString());
                    newInfo.Derate = decimal.Parse(reader["dderate"].ToString());
                    newInfo.Nationality = (int)reader["dnationality"];
                    newInfo.IDType = (int)reader["didtype"];
                    newInfo.Birthday = Convert.ToDateTime(reader["dbirth"]);
                    newInfo.Sexy = reader["dsexy"].ToString();
                    newInfo.Grade = (int)reader["dgrade"];
                    newInfo.Duty = (int)reader["dduty"];
                    newInfo.Business = (int)reader["dbusiness"];
                    newInfo.Ways = (int)reader["dways"];
                    newInfo.Rate = (decimal)reader["drate"];
                    newInfo.UpStatus = (int)reader["dchange"];
                    Collection.Add(newInfo);
                }
                return Collection;
            }
            catch (Exception Exc)
            {
                throw new Exception(Exc.Message);
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }
        }
        /// <summary>
        /// Applies the same IsYear, IsDo, Ways and Rate to a whole company, or to one department
        /// when Department is not empty. All values are passed as strings, and the provider
        /// converts them to the column types.
        /// </summary>
        public bool BatchEdit(string Company, string Department, string IsYear, string IsDo, string Ways, string Rate)
        {
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            string sql;
            try
            {
                // Parameter order is dstat, disdo, dways, drate and company, then the optional
                // department, which matches the order of the "?" marks after the optional clause
                // is added.
                sql = "update person_info set dstat=?,disdo=?,dways=?,drate=? where dcompany=?";
                AddParam(sCmd, IsYear);
                AddParam(sCmd, IsDo);
                AddParam(sCmd, Ways);
                AddParam(sCmd, Rate);
                AddParam(sCmd, Company);
                // An empty department leaves the filter off, so every person in the company is
                // updated.
                if (Department != "")
                {
                    sql = sql + " and ddept=?";
                    AddParam(sCmd, Department);
                }
                sCmd.CommandText = sql;
                DbConn.Open();
                sCmd.ExecuteNonQuery();
                return true;
            }
            catch
            {
                // Any error, including a value that cannot be converted, gives false with no
                // message. True says nothing about how many rows changed.
                return false;
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }

        }
        //查询人员
        public ElveLor.TaxpayerInfoCollection Search(string Company, string Code, string Name, string Department, string Idnum)
        {
            // Each non-empty argument adds an exact-match condition, so Name must equal the stored
            // name in full. Like LoadTaxPayer, it returns only status below 2 and people whose
            // department exists in the company.
            string sql;
            OleDbDataReader reader;
            ElveLor.TaxpayerInfoCollection Collection = new ElveLor.TaxpayerInfoCollection();
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;
            try
            {
                // Two company values go first, one for the department join and one for the person,
                // before any optional filters.
                sql = "select p.*,d.dname as deptname from person_info p,department_info d where p.ddept=d.did and d.dcompany=? and p.dstatus<2 and p.dcompany=?";
                AddParam(sCmd, Company);
                AddParam(sCmd, Company);
                if (Code != "")
                {
                    sql = sql + " and p.dcode=?";
                    AddParam(sCmd, Code);
                }
                if (Name != "")
                {
                    sql = sql + " and p.dname = ?";
                    AddParam(sCmd, Name);
                }
                if (Department != "")
                {
                    sql = sql + " and p.ddept=?";
                    AddParam(sCmd, Department);
                }
                if (Idnum != "")
                {
                    sql = sql + " and p.didnum=?";
                    AddParam(sCmd, Idnum);
                }
                sql += " order by p.dcode";
                sCmd.CommandText = sql;
                DbConn.Open();
                reader = sCmd.ExecuteReader();
                while (reader.Read())
                {
                    ElveLor.TaxpayerInfo newInfo = new ElveLor.TaxpayerInfo();
                    newInfo.CompanyID = reader["dcompany"].ToString();
                    newInfo.Code = reader["dcode"].ToString();
                    newInfo.Name = reader["dname"].ToString();
                    newInfo.IDCard = reader["didnum"].ToString();
                    newInfo.TaxCardID = reader["dtaxnum"].ToString();
                    newInfo.Department = reader["ddept"].ToString();
                    newInfo.DepartmentName = reader["deptname"].ToString();
                    newInfo.IsYear = reader.GetBoolean(6);
                    newInfo.IsDo = reader.GetBoolean(7);
                    newInfo.Account = reader["daccount"].ToString();
                    newInfo.Address = reader["daddress"].ToString();
                    newInfo.Tel = reader["dtel"].ToString();
                    newInfo.Annotation = reader["annotation"].ToString();
                    newInfo.Status = int.Parse(reader["dstatus"].ToString());
                    newInfo.Derate = decimal.Parse(reader["dderate"].ToString());
                    newInfo.Nationality = (int)reader["dnationality"];
                    newInfo.IDType = (int)reader["didtype"];
                    newInfo.Birthday = Convert.ToDateTime(reader["dbirth"]);
                    newInfo.Sexy = reader["dsexy"].ToString();
                    newInfo.Grade = (int)reader["dgrade"];
                    newInfo.Duty = (int)reader["dduty"];
                    newInfo.Business = (int)reader["dbusiness"];
                    newInfo.Ways = (int)reader["dways"];
                    newInfo.Rate = (decimal)reader["drate"];
                    Collection.Add(newInfo);
                }
                return Collection;
            }
            catch
            {
                // Any failure gives null instead of an empty collection, so callers must tell "no
                // match" apart from "error".
                return null;
            }
            finally
            {
                DbConn.Close();
                reader = null;
                sCmd = null;
                DbConn = null;
            }
        }

        #endregion

        #region 证件发生变化
        /// <summary>
        /// Records an ID-number change for the company as a new idnum_change_list row. It does not
        /// touch person_info.
        /// </summary>
        public bool IdnumChanged(string Company, string Oldnum, string Newnum)
        {
            DbConn = new OleDbConnection(ConnString);
            sCmd = new OleDbCommand();
            sCmd.Connection = DbConn;

            try
            {
                // Only company, oldnum and newnum are written. The declared column that
                // GetIdChangeData filters on is left to the table's default.
                string sql = "insert into idnum_change_list (company,oldnum,newnum) values (?,?,?)";
                sCmd.CommandText = sql;
                AddParam(sCmd, Company);
                AddParam(sCmd, Oldnum);
                AddParam(sCmd, Newnum);
                DbConn.Open();
                sCmd.ExecuteNonQuery();
                return true;
            }
            catch
            {
                // Any failure returns false with no message.
                return false;
            }
            finally
            {
                DbConn.Close();
                sCmd = null;
                DbConn = null;
            }
        }

        /// <summary>
        /// Returns the company's undeclared ID changes, with the company shown as its co_num from
        /// company_info.
        /// </summary>
        public DataTable GetIdChangeData(string Company)
        {
            DbConn = new OleDbConnection(ConnString);
            DataTable Table = new DataTable();
            OleDbDataAdapter MyCommand;
            try
            {
                // The connection is never opened here, because the data adapter opens it for Fill
                // and closes it afterwards. Changes whose company has no company_info row are left
                // out by the join.
                MyCommand = new OleDbDataAdapter("select c.co_num as company,i.oldnum,i.newnum from idnum_change_list i,company_info c where i.company=c.co_code and declared=false and company=?", DbConn);
                AddParam(MyCommand.SelectCommand, Company);
                MyCommand.Fill(Table);
                // The return value is captured before the finally block runs, so setting Table to
                // null below does not affect the table the caller receives.
                return Table;
            }
            catch
            {
                // Any error returns null instead of an empty table.
                return null;
            }
            finally
            {
                // Close is harmless on a connection the adapter has already closed. Unlike the
                // other methods, this one leaves the DbConn field pointing at the closed
                // connection instead of null.
                DbConn.Close();
                MyCommand = null;
                Table = null;
            }

        }
        #endregion
    }
}
