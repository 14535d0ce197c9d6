/*
 * Data object for one message: id, title, text, creation time, sender id and three flags, each
 * behind a get/set property with no checks. MessageAdapter.GetMessageDetail fills every one of
 * them, taking the id from its argument and the rest from output parameters.
 */
using System;

namespace Quavazo.Message
{
    public class Message
    {
        int message_ID;
        string message_Title;
        string message_Text;
        DateTime message_Creation_DateTime;
        int message_Sender_ID;

        bool message_OpenOf;
        bool message_Sender_Visuable;
        bool message_Receiver_Visuable;

        public Message()
        { }

        public int Message_ID
        {
            get { return message_ID; }
            set { message_ID = value; }
        }

        public int Message_Sender_ID
        {
            get { return message_Sender_ID; }
            set { message_Sender_ID = value; }
        }

        public string Message_Title
        {
            get { return message_Title; }
            set { message_Title = value; }
        }

        public string Message_Text
        {
            get { return message_Text; }
            set { message_Text = value; }
        }

        public DateTime Message_Creation_DateTime
        {
            get { return message_Creation_DateTime; }
            set { message_Creation_DateTime = value; }
        }

        /// <summary>
        /// Reads and writes the same field as Message_Sender_ID, so setting either property changes
        /// both.
        /// </summary>
        public int Message_SenderOf
        {
            get { return message_Sender_ID; }
            set { message_Sender_ID = value; }
        }

        public bool Message_OpenOf
        {
            get { return message_OpenOf; }
            set { message_OpenOf = value; }
        }

        public bool Message_Sender_Visuable
        {
            get { return message_Sender_Visuable; }
            set { message_Sender_Visuable = value; }
        }

        public bool Message_Receiver_Visuable
        {
            get { return message_Receiver_Visuable; }
            set { message_Receiver_Visuable = value; }
        }
    }
}
