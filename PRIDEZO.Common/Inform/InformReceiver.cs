/*
 * Represents one notification receiver as an account plus a display name. EmailReceiver is the
 * email variant, with a helper that copies a base receiver list into EmailReceiver objects.
 */
using System.Collections.Generic;

namespace PRIDEZO.Common.Inform
{
    public class InformReceiver
    {
        public InformReceiver()
        { 
        }
        public InformReceiver(string Receiver, string ReceiverName)
        {
            this.Receiver = Receiver;
            this.ReceiverName = ReceiverName;
        }
        private string _receiver;
        /// <summary>
        /// 接受消息的账号
        /// </summary>
        public string Receiver
        {
            get { return _receiver; }
            set { _receiver = value; }
        }
        private string _receiverName;
        /// <summary>
        /// 接受消息的账号名称
        /// </summary>
        public string ReceiverName
        {
            get { return _receiverName; }
            set { _receiverName = value; }
        }

        public override string ToString()
        {
           // With Receiver "a" and ReceiverName "b" this returns "Receiver:a ; ReceiverName:b".
           // Null values print as empty.
           return string.Format("Receiver:{0} ; ReceiverName:{1}", this.Receiver, this.ReceiverName);
        }
    }

    public class EmailReceiver : PRIDEZO.Common.Inform.InformReceiver
    {
        /// <summary>
        /// The base parameterless constructor runs first, and the values are then set through the
        /// inherited properties.
        /// </summary>
        public EmailReceiver(string Receiver, string ReceiverName)
        {
            this.Receiver = Receiver;
            this.ReceiverName = ReceiverName;
        }
        public override string ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// 将List-InformReceiver转换为List-EmailReceiver
        /// </summary>
        /// <param name="lir"></param>
        /// <returns></returns>
        public static List<EmailReceiver> ListInformReceiver2ListEmailReceiver(List<InformReceiver> lir)
        {
            // A null input gives an empty list, never null. Each element becomes a new
            // EmailReceiver with the same two strings, so the result shares no receiver objects
            // with the input.
            List<EmailReceiver> ler = new List<EmailReceiver>();
            if (lir == null)
            {
                return ler;
            }
           
            foreach (InformReceiver i in lir)
            {
                EmailReceiver e = new EmailReceiver(i.Receiver,i.ReceiverName);
                ler.Add(e);
            }
            return ler;
        
        }
    }
}
