using System;

namespace CustomDialogs
{
    /// <summary>
    /// اگر پیام استثناء باشد، جزییات استثناء را در خود نگه می دارد
    /// </summary>
    public class SendReportCallbackArgs : EventArgs
    {
        readonly string details;
        readonly string text;
        readonly string caption;


        /// <summary>
        /// Values are stored exactly as given, including null, and can't change after construction,
        /// so every handler of the same report sees the same details, text and caption.
        /// </summary>
        public SendReportCallbackArgs(string details, string text, string caption)
        {
            this.details = details;
            this.text = text;
            this.caption = caption;
        }

        /// <summary>
        /// جزییات استثناء را در خود نگه می دارد
        /// </summary>
        public string Details { get { return details; } }

        /// <summary>
        /// پیام ارورهی که می‌خواهید گزارش می‌دهید
        /// </summary>
        public string Text { get { return text; } }

        /// <summary>
        /// عنوان خطا
        /// </summary>
        public string Caption { get { return caption; } }
    }
}
