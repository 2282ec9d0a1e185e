/*
 * Sends HTML email over SMTP and logs each send as a row in the SQLite EmailInform table.
 * SendAndSave builds the log record, parks it in the thread-static sendingLog, and calls Send,
 * which either sends on the calling thread or starts a background thread and returns true at once.
 * The record is then saved, its row id read back, and waiters on the record are pulsed. If a
 * background send fails, that thread waits on the record until Save has set its Id, then rewrites
 * the row's Status to 0 with the collected ErrorMsgs as Remark.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Net;
using System.Net.Mail;
using PRIDEZO.Common.Inform.DBEntity;
using DBUtility.Data;
using System.Threading;

namespace PRIDEZO.Common.Inform
{
    public class Email : Inform
    {
        /// <summary>
        /// 表示已经成功发送邮件
        /// </summary>
        public const int InformValue = 1;

        /// <summary>
        /// 保存一条邮件的记录
        /// </summary>
        public bool Save(EInformLog eifl)
        {
            // Builds the insert as literal SQL: text fields have single quotes doubled and null
            // written as an empty string, AccountId and Status go in unquoted, and AddTime uses
            // the sortable yyyy-MM-ddTHH:mm:ss form.
            StringBuilder sb = new StringBuilder();
            sb.Append("insert into EmailInform(");
            sb.Append("AccountId,Receiver,CCTo,BCCTo,Subject,Content,Status,Remark,AddTime");
            sb.Append(")");
            sb.Append(" values (");
            sb.Append(eifl.AccountId + ",");
            sb.Append("'" + (eifl.Receiver == null ? string.Empty : eifl.Receiver.Replace("'", "''")) + "',");
            sb.Append("'" + (eifl.CCTo == null ? string.Empty : eifl.CCTo.Replace("'", "''")) + "',");
            sb.Append("'" + (eifl.BCCTo == null ? string.Empty : eifl.BCCTo.Replace("'", "''")) + "',");
            sb.Append("'" + (eifl.Subject == null ? string.Empty : eifl.Subject.Replace("'", "''")) + "',");
            sb.Append("'" + (eifl.Content == null ? string.Empty : eifl.Content.Replace("'", "''")) + "',");
            sb.Append(eifl.Status + ",");
            sb.Append("'" + (eifl.Remark == null ? string.Empty : eifl.Remark.Replace("'", "''")) + "',");
            sb.Append("'" + eifl.AddTime.ToString("s") + "'");
            sb.Append(")");

            ICommonAccess data = DataFactory.GetInstance(DataProvider.SQLite, Config.GetConnectionString());
            data.CommandString = sb.ToString();
            try
            {
                data.RunSql();
                // last_insert_rowid is per connection, so it has to run on this same connection
                // before Close.
                data.CommandString = "select last_insert_rowid()";
                eifl.Id = int.Parse(data.GetScalar().ToString());
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog(ex, "保存邮件记录失败");
                // -1 marks a record with no row; it also ends the Id wait in ThreadSendEmail.
                eifl.Id = -1;
                return false;
            }
            finally
            {
                data.Close();
            }
        }

        /// <summary>
        /// 将邮件收件人转换为收件人字符串（用于存储在数据库中）
        /// </summary>
        public string EmailReceiversToString(List<EmailReceiver> ler)
        {
            if (ler == null || ler.Count == 0)
            {
                return string.Empty;
            }
            string rstr = string.Empty;
            foreach (EmailReceiver er in ler)
            {
                // Each entry gets a leading separator, e.g. a and b give ";a;b", and the first one
                // is trimmed to "a;b".
                rstr += ";" + er.Receiver;
            }
            if (rstr.StartsWith(";"))
            {
                rstr = rstr.Remove(0, 1);
            }

            return rstr;
        }

        /// <summary>
        /// 将emailargs中的收件人转换为收件人字符串（用于存储在数据库中）
        /// </summary>
        public string EmailArgsReceiversToString(EmailArgs args)
        {
            // Fields are to|cc|bcc, each semicolon-joined, so empty lists leave gaps such as
            // "a;b||c".
            return string.Format("{0}|{1}|{2}",
                EmailReceiversToString(EmailReceiver.ListInformReceiver2ListEmailReceiver(args.Receiver)),
                EmailReceiversToString(args.CCReceiver),
                EmailReceiversToString(args.BCCReceiver));
        }

        /// <summary>
        /// 发送邮件信息并保存
        /// </summary>
        public override bool SendAndSave(SendArgs iargs, int AccountId, bool Synchronization)
        {
            // iargs is expected to be an EmailArgs; the receiver fields are joined as in
            // EmailReceiversToString, but stay null when a list is null or empty, which Save
            // writes as an empty string.
            EmailArgs args = iargs as EmailArgs;
            EInformLog eifl = new EInformLog();
            eifl.AccountId = AccountId;
            eifl.Content = args.Content;
            if (args.Receiver != null)
            {
                foreach (InformReceiver m in args.Receiver)
                {
                    eifl.Receiver += ";";
                    eifl.Receiver += m.Receiver;
                }
                if (eifl.Receiver != null && eifl.Receiver.StartsWith(";"))
                {
                    eifl.Receiver = eifl.Receiver.Substring(1);
                }
            }
            if (args.CCReceiver != null)
            {
                foreach (InformReceiver m in args.CCReceiver)
                {
                    eifl.CCTo += ";";
                    eifl.CCTo += m.Receiver;
                }
                if (eifl.CCTo != null && eifl.CCTo.StartsWith(";"))
                {
                    eifl.CCTo = eifl.CCTo.Substring(1);
                }
            }
            if (args.BCCReceiver != null)
            {
                foreach (InformReceiver m in args.BCCReceiver)
                {
                    eifl.BCCTo += ";";
                    eifl.BCCTo += m.Receiver;
                }
                if (eifl.BCCTo != null && eifl.BCCTo.StartsWith(";"))
                {
                    eifl.BCCTo = eifl.BCCTo.Substring(1);
                }
            }
            eifl.AddTime = DateTime.Now;
            eifl.Subject = args.Subject;
            // Cleared so a failed synchronous send records only this attempt's messages in Remark.
            ErrorMsgs.Clear();
            // Must be set before Send so the asynchronous path can capture the record; it is
            // cleared right after.
            sendingLog = eifl;
            // An asynchronous send returns true here, so its row is first saved with Status 1 and
            // only rewritten if the background send later fails.
            if (this.Send(args, Synchronization))
            {
                eifl.Status = Email.InformValue;
            }
            else
            {
                eifl.Remark = Extension.ListToString(ErrorMsgs, ";");
                eifl.Status = 0;
            }
            sendingLog = null;
            bool saved = Save(eifl);
            // Pulsing after Save wakes a background thread waiting for eifl.Id; if it had not
            // started waiting yet, it sees the nonzero Id and skips the wait.
            lock (eifl)
            {
                Monitor.PulseAll(eifl);
            }
            // True only when the row was stored and the send was reported successful.
            return saved && eifl.Status == Email.InformValue;
        }

        public override bool Send(SendArgs sArgs, bool Synchronization)
        {
            if (!Synchronization)
            {
                // Copied to a local because sendingLog is per thread: read on the new thread it
                // would be that thread's own, unset value.
                EInformLog log = sendingLog;
                Thread thr = new Thread(() => ThreadSendEmail(sArgs, log));
                thr.Start();
                return true;
            }
            else
            {
                // Synchronous mode returns the real SMTP outcome.
                return this.SendEmail(sArgs);
            }
        }

        private void ThreadSendEmail(SendArgs args, EInformLog log)
        {
            Thread.Sleep(2000);
            if (!this.SendEmail(args))
            {
                // Stays -1 when no record was passed in, e.g. Send called directly rather than
                // through SendAndSave.
                int currentEmailInformId = -1;
                if (log != null)
                {
                    // SendAndSave保存记录后才有Id
                    lock (log)
                    {
                        // Id is 0 until Save sets the row id or -1; Monitor.Wait releases the lock
                        // so SendAndSave can enter and pulse.
                        while (log.Id == 0)
                        {
                            Monitor.Wait(log);
                        }
                        currentEmailInformId = log.Id;
                    }
                }
                if (-1 == currentEmailInformId)
                {
                    Log.WriteLog("当前Email发送模式为thread，邮件发送失败了，但CurrentInforLogId为-1，无法将失败记录写入数据库");
                    return;
                }
                // Remark comes from the shared ErrorMsgs list, which SendEmail filled on failure.
                string remark = Extension.ListToString(ErrorMsgs, ";");
                string updateSql = string.Format("update EmailInform Set Status={0},Remark='{1}' where Id={2}"
                    , 0, remark == null ? string.Empty : remark.Replace("'", "''"), currentEmailInformId);
                ICommonAccess data = DataFactory.GetInstance(DataProvider.SQLite, Config.GetConnectionString());
                data.CommandString = updateSql;
                try
                {
                    data.RunSql();
                    return;
                }
                catch (Exception ex)
                {
                    Log.WriteLog(ex, "当前Email发送模式为thread，邮件发送失败了，但失败记录写入数据库失败");
                    return;
                }
                finally
                {
                    data.Close();
                }
            }
        }

        public bool SendEmail(SendArgs sArgs)
        {
            // Builds one message per call from EmailArgs, with credentials and SSL on the client;
            // any exception, from a bad address to an SMTP error, is caught, logged, appended to
            // ErrorMsgs and turned into false.
            EmailArgs args = sArgs as EmailArgs;

            SmtpClient sc = new SmtpClient(args.ServerUrl);
            sc.UseDefaultCredentials = false;
            sc.Credentials = new NetworkCredential(args.SenderUserLoginName, args.SenderUserPassword);
            sc.DeliveryMethod = SmtpDeliveryMethod.Network;
            sc.EnableSsl = true; //gmail  需要加密验证
            MailMessage m = new MailMessage();

            try
            {
                // The sender display name and the body are encoded as gb2312, and the body is sent
                // as HTML.
                m.From = new MailAddress(args.SenderEmail, args.SenderName, Encoding.GetEncoding("gb2312"));

                m.BodyEncoding = Encoding.GetEncoding("gb2312");
                m.IsBodyHtml = true;
                if (args.Receiver != null && args.Receiver.Count != 0)
                {
                    // To receivers are InformReceiver items, while the CC and BCC lists hold
                    // EmailReceiver items.
                    foreach (InformReceiver r in args.Receiver)
                    {
                        m.To.Add(new MailAddress(r.Receiver, r.ReceiverName));
                    }
                }

                if (args.CCReceiver != null && args.CCReceiver.Count != 0)
                {
                    foreach (EmailReceiver r in args.CCReceiver)
                    {
                        m.CC.Add(new MailAddress(r.Receiver, r.ReceiverName));
                    }
                }

                if (args.BCCReceiver != null && args.BCCReceiver.Count != 0)
                {
                    foreach (EmailReceiver r in args.BCCReceiver)
                    {
                        m.Bcc.Add(new MailAddress(r.Receiver, r.ReceiverName));
                    }
                }

                m.Subject = args.Subject;
                m.Body = args.Content;
                if (args.Attachments != null)
                {
                    foreach (EmailAttachment a in args.Attachments)
                    {
                        m.Attachments.Add(a);
                    }
                }

                sc.Send(m);
                return true;
            }
            catch (Exception e)
            {
                string msg = string.Format("发送邮件出现异常。异常e:{5}；收件人:{0}；抄送人：{1}；暗送人:{2}；主题：{3}，内容：{4}。",
                Extension.InformReceiverToString<InformReceiver>(args.Receiver, ";"), Extension.ListToString(args.CCReceiver, ";"), Extension.ListToString(args.BCCReceiver, ";"), args.Subject, args.Content, e.Message);
                Log.WriteLog(msg);
                ErrorMsgs.Add(msg);
                return false;
            }
            finally
            {
                // Disposing the message also releases the attachments added to it.
                m.Dispose();
            }
        }

        /// <summary>
        /// SendAndSave正在保存的记录，异步发送的线程失败时更新它
        /// </summary>
        [ThreadStatic]
        private static EInformLog sendingLog;
    }
}
