using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace WProcDocs
{
    /// <summary>
    /// Program-wide values: the connection string, the SQL login and the default codes of a new
    /// process, with a few helpers the forms share.
    /// </summary>
    public static class MainMod
    {
        public static string connWProcDocs = "";
        public static string SQLLogin = "";
        public static string defaultclassificacao = "";
        public static string defaultsituacao = "";
        public static string defaultlocalizacao = "";

        /// <summary>
        /// Reads the default codes from the single Configuracao row; with no row they stay empty.
        /// </summary>
        public static void LeConfiguracao()
        {
            using (SqlConnection conn = new SqlConnection(connWProcDocs))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("Select defaultclassificacao,defaultsituacao,defaultlocalizacao from Configuracao", conn);
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (dr.Read())
                    {
                        defaultclassificacao = dr["defaultclassificacao"].ToString();
                        defaultsituacao = dr["defaultsituacao"].ToString();
                        defaultlocalizacao = dr["defaultlocalizacao"].ToString();
                    }
                }
            }
        }

        public static void SetIcon(Form f)
        {
            f.Icon = Properties.Resources.Icone;
        }

        /// <summary>
        /// Sets Enabled on every control under ctrls. Plain containers (panels, tab pages) are
        /// walked but keep their own state, so a control inside one can be enabled again on its
        /// own; user controls (grids, date and value boxes) are set as a whole.
        /// </summary>
        public static void SetControlsEnabled(Control.ControlCollection ctrls, bool enabled)
        {
            foreach (Control c in ctrls)
            {
                if (c.HasChildren && !(c is UserControl))
                {
                    SetControlsEnabled(c.Controls, enabled);
                }
                else
                {
                    c.Enabled = enabled;
                }
            }
        }

        public static int drint(object valor)
        {
            return WinJalridorLib.Efun.drint(valor);
        }
    }

    public static class MainMod1
    {
        /// <summary>
        /// Writes one LogUtilizador row for the logged-in user, on its own connection.
        /// </summary>
        public static void MovLog(DateTime quando, string opcao, string accao, string detalhes, int valor)
        {
            using (SqlConnection conn = new SqlConnection(MainMod.connWProcDocs))
            {
                conn.Open();
                SqlCommand cmd = new SqlCommand("Insert into LogUtilizador (utilizador,data,opcao,accao,detalhes,valor) values (@utilizador,@data,@opcao,@accao,@detalhes,@valor)", conn);
                cmd.Parameters.Add("@utilizador", SqlDbType.VarChar, 128).Value = MainMod.SQLLogin;
                cmd.Parameters.Add("@data", SqlDbType.DateTime).Value = quando;
                cmd.Parameters.Add("@opcao", SqlDbType.VarChar, 100).Value = opcao;
                cmd.Parameters.Add("@accao", SqlDbType.VarChar, 100).Value = accao;
                cmd.Parameters.Add("@detalhes", SqlDbType.Text).Value = detalhes;
                cmd.Parameters.Add("@valor", SqlDbType.Int).Value = valor;
                cmd.ExecuteNonQuery();
            }
        }
    }
}
