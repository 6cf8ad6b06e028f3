/*
 * Keeps per-user access rights for Windows Forms in a SQL Server table named Acessos and applies
 * them at run time. GetControlosForm catalogues a form as one TipoReg 1 row plus one TipoReg 2 row
 * per button whose caption is not excluded. ProcessaAcessos reads a user's TipoReg 2 rows to
 * enable or disable buttons, and ProcessaMenu uses TemAcesso to enable menu items whose Tag names
 * a form. SetConnectionString must be called first, since each method opens its own connection
 * from that string; the sa login skips all three apply and check methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace WinJalridorLib
{
    public class Acessos:IDisposable
    {
        /// <summary>
        /// Lower-case button captions, without ampersands, that GetControlosForm leaves out of the
        /// catalogue.
        /// </summary>
        List<string> listaButtonCaptionsExcluir = new List<string>();
        string m_connectionstring = "";
        public Acessos()
        {

            listaButtonCaptionsExcluir.Add("");
            listaButtonCaptionsExcluir.Add("...");
            listaButtonCaptionsExcluir.Add("fechar");
            listaButtonCaptionsExcluir.Add("cancelar");
        }

        

        public void SetConnectionString(string ConnectionString)
        {
            m_connectionstring = ConnectionString;
        }

        /// <summary>
        /// Stored lower-case to match the comparison in PassaControl, but the ampersand is not
        /// stripped here: for example, "&amp;Sair" is kept as "&amp;sair", never equals the
        /// stripped "sair", and so excludes nothing.
        /// </summary>
        public void AdicionaCaptionsExcluir(string caption)
        {
            listaButtonCaptionsExcluir.Add(caption.ToLower());
        }

        /// <summary>
        /// Writes the form's catalogue rows: it tries to update the caption of the existing TipoReg
        /// 1 row, inserts one only when no row was updated, then walks the controls for TipoReg 2
        /// rows. Insert errors are swallowed, so a failed insert does not stop the walk.
        /// </summary>
        public void GetControlosForm(Form f)
        {
            SqlConnection SQLConnAcessos = new SqlConnection(m_connectionstring);
            SQLConnAcessos.Open();

            //Grava o que é preciso referente ao form
            string formname = f.Name;
            string formcaption = f.Text;
            //-- Update Acessos 
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = SQLConnAcessos;
            StringBuilder sb = new StringBuilder();
            sb.Append(" Update Acessos set FormCaption=@FormCaption ");
            sb.Append(" where Utilizador=@Utilizador and FormName=@FormName  and TipoReg=1 ");

            // Catalogue rows all use this one literal user value, so ProcessaAcessos for a real
            // login never reads them unless that login equals it.
            cmd.Parameters.Add("@Utilizador", System.Data.SqlDbType.VarChar, 128).Value = "XXXX";
            cmd.Parameters.Add("@FormName", System.Data.SqlDbType.VarChar, 50).Value = formname;
            cmd.Parameters.Add("@FormCaption", System.Data.SqlDbType.VarChar, 100).Value = formcaption;

            cmd.CommandText = sb.ToString();
            // Zero affected rows means the form has no row yet; a form whose caption has changed
            // gets its existing row updated rather than a second row.
            if (cmd.ExecuteNonQuery() == 0)
            {
                cmd.CommandText = " Insert into Acessos (Utilizador,FormName,FormCaption,ControlName,ControlCaption,TipoReg) values (@Utilizador,@FormName,@FormCaption,'','',1)";
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {

                }
            }
            //-- Update Acessos

            cmd.Parameters.Add("@ControlName", System.Data.SqlDbType.VarChar, 50);
            // These parameters are added only now and reused, so the same command carries
            // @Utilizador, @FormName and @FormCaption into every control statement; their values
            // are refilled for each control.
            cmd.Parameters.Add("@ControlCaption", System.Data.SqlDbType.VarChar, 100);
            processachildcontrols(cmd, f.Controls);
            SQLConnAcessos.Close();
            SQLConnAcessos.Dispose();
        }

        /// <summary>
        /// Depth-first walk over all nested controls, so buttons inside panels or tab pages are
        /// catalogued too; every control that has children is descended into, whether or not it was
        /// written.
        /// </summary>
        private void processachildcontrols(SqlCommand cmd, System.Windows.Forms.Control.ControlCollection ctrls)
        {
            foreach (Control c in ctrls)
            {
                string controlname = c.Name;
                // Ampersands mark mnemonic letters in WinForms captions, so "&Gravar" is stored as
                // "Gravar".
                string controlcaption = c.Text.Replace("&", "");


                //gravar como feito acima dos forms mas com os controlos butao radio, edit etc...
                if (PassaControl(c))
                {
                    StringBuilder sb = new StringBuilder();
                    cmd.Parameters["@ControlName"].Value = controlname;
                    cmd.Parameters["@ControlCaption"].Value = controlcaption;
                    sb.Append(" Update Acessos set ControlCaption=@ControlCaption");
                    sb.Append(" where Utilizador=@Utilizador and FormName=@FormName  and ControlName=@ControlName and TipoReg=2 ");

                    cmd.CommandText = sb.ToString();
                    if (cmd.ExecuteNonQuery() == 0)
                    {
                        cmd.CommandText = " Insert into Acessos (Utilizador,FormName,FormCaption,ControlName,ControlCaption,TipoReg) values (@Utilizador,@FormName,@FormCaption,@ControlName,@ControlCaption,2)";
                        try
                        {
                            cmd.ExecuteNonQuery();
                        }
                        catch
                        {

                        }
                    }

                }

                if (c.HasChildren)
                {
                    processachildcontrols(cmd, c.Controls);
                }
            }
        }

        /// <summary>
        /// True only for Buttons whose caption, with ampersands removed and lower-cased, is not in
        /// the list. Example: "&amp;Fechar" becomes "fechar", which the constructor lists, so that
        /// button is skipped; other control types always return false.
        /// </summary>
        private bool PassaControl(Control c)
        {
            bool passa = false;
            string caption = c.Text.Replace("&", "");
            if (c is Button && !listaButtonCaptionsExcluir.Contains(caption.ToLower()))
            {
                passa = true;
            }
            return passa;
        }

        /// <summary>
        /// Sets Enabled on each button named in the user's TipoReg 2 rows; other controls, and
        /// buttons without a row, keep their current state.
        /// </summary>
        public void ProcessaAcessos( Form f,string utilizador)
        {
            string formname = f.Name;
            // The comparison is trimmed and case-insensitive, so " SA " also returns early.
            if (utilizador.ToLower().Trim() == "sa")
            {
                return;
            }

            SqlConnection SQLConnAcessos = new SqlConnection(m_connectionstring);
            SQLConnAcessos.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = SQLConnAcessos;
            cmd.CommandText = "Select ControlName,Enabled,Visible from Acessos Where Utilizador=@Utilizador and FormName=@FormName and TipoReg=2 ";
            cmd.Parameters.AddWithValue("@Utilizador", utilizador);
            cmd.Parameters.AddWithValue("@FormName", (object)formname ?? DBNull.Value);
            SqlDataReader dr = cmd.ExecuteReader();
            while (dr.Read())
            {
                string controlname = dr["controlname"].ToString();
                bool enabled = Convert.ToBoolean(dr["Enabled"]);
                bool visible = Convert.ToBoolean(dr["Visible"]);
                
                //BOTOES
                Control[] ctrls = f.Controls.Find(controlname, true);
                if (ctrls.Length > 0)
                {
                    Control c = ctrls[0];
                    if (c is Button)
                    {

                        c.Enabled = enabled;
                    }
                }
                //BOTOES

            }
            dr.Close();
            dr.Dispose();

            cmd.Dispose();
            SQLConnAcessos.Close();
            SQLConnAcessos.Dispose();

         
        }

        /// <summary>
        /// True when a row for this user, form name and control name has a non-zero Enabled; a NULL
        /// counts as zero through isnull. TipoReg is not filtered, so the empty control name sent
        /// by processaopcoesmenu matches rows whose ControlName is empty, such as the TipoReg 1
        /// rows GetControlosForm inserts. Only the first matching row is read.
        /// </summary>
        public bool TemAcesso( string formname,  string controlname, string utilizador)
        {
            bool acesso = false;
            if (utilizador.ToLower().Trim() == "sa")
            {
                return true;
            }
            SqlConnection SQLConnAcessos = new SqlConnection(m_connectionstring);
            SQLConnAcessos.Open();
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = SQLConnAcessos;
            cmd.CommandText = "Select isnull(Enabled,0) as Enabled from Acessos Where Utilizador=@Utilizador and FormName=@FormName and ControlName=@ControlName ";
            cmd.Parameters.AddWithValue("@Utilizador", utilizador);
            cmd.Parameters.AddWithValue("@FormName", (object)formname ?? string.Empty);
            cmd.Parameters.AddWithValue("@ControlName", (object)controlname ?? string.Empty);
            SqlDataReader dr = cmd.ExecuteReader();
            if (dr.Read())
            {

                int enabled = Efun.drint(dr["enabled"]);

                if (enabled == 0)
                {
                    acesso = false;
                }
                else
                {
                    acesso = true;
                }
            }
            else
            {
                acesso = false;
            }
            //-- Select Acessos
            dr.Close();
            dr.Dispose();
            cmd.Dispose();
            SQLConnAcessos.Close();
            SQLConnAcessos.Dispose();
            return acesso;
        }

        /// <summary>
        /// Only MenuStrips placed directly on the form are examined; their top-level entries only
        /// lead to the dropdowns below them, and items that are not ToolStripMenuItems are skipped.
        /// </summary>
        public void ProcessaMenu(Form f, string utilizador)
        {

            if (utilizador.ToLower().Trim() == "sa")
            {
                return;
            }

            foreach (Control c in f.Controls)
            {
                if (c is MenuStrip)
                {

                    MenuStrip ms = (MenuStrip)c;
                    foreach (ToolStripItem topitem in ms.Items)
                    {
                        ToolStripMenuItem item = topitem as ToolStripMenuItem;
                        if (item == null)
                        {
                            continue;
                        }
                        processaopcoesmenu(item.DropDownItems, utilizador);
                    }
                }
            }   

        }

        /// <summary>
        /// An item whose Tag holds a non-blank form name is enabled only if TemAcesso grants that
        /// form; items without a Tag keep their state, and submenus recurse, so a parent and its
        /// children are checked separately.
        /// </summary>
        private void processaopcoesmenu(ToolStripItemCollection items, string utilizador)
        {
            
             foreach (ToolStripItem menuitem in items)
            {
                ToolStripMenuItem item = menuitem as ToolStripMenuItem;
                if (item == null)
                {
                    continue;
                }

                if (item.Tag!=null) {

                    string nomeform = item.Tag.ToString();
                    if (nomeform.Trim().Length > 0)
                    {

                        item.Enabled = TemAcesso(nomeform, "",utilizador);
                    }
                
                }
                if (item.HasDropDownItems)
                {
                    processaopcoesmenu(item.DropDownItems, utilizador);
                }
            }
        }

        //Libertar a memoria
        public void Dispose()
        {
            // Connections are opened and closed inside each method, so only the list is released
            // here; PassaControl reads this list, so GetControlosForm must not be called
            // afterwards.
            listaButtonCaptionsExcluir = null;

        }

    }
}
