using System;
using System.Configuration;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WProcDocs
{
    static class Program
    {
        /// <summary>
        /// Takes the connection string "WProcDocs" from the .config file; its User ID is the
        /// login that rights and the user log go by.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainMod.connWProcDocs = ConfigurationManager.ConnectionStrings["WProcDocs"].ConnectionString;
            MainMod.SQLLogin = new SqlConnectionStringBuilder(MainMod.connWProcDocs).UserID;
            MainMod.LeConfiguracao();
            Application.Run(new formPrincipal());
        }
    }
}
