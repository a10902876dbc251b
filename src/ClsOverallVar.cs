namespace 文件对比
{
    public class ClsOverallVar
    {
        private static string strSelectInfo = "";

        /// <summary>
        /// The field is static, so one value is shared across the whole process; each call replaces
        /// the previous one.
        /// </summary>
        public static void SetSelectInfo(string str)
        {
            strSelectInfo = str;
        }
    }
}
