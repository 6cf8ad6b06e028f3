/*
 * Static helpers used by the library's forms. They cover a modal message box built in code that
 * returns the pressed button, moving to the next field on Enter, and converting database values
 * that may be empty. They also normalise dates, copy between files and byte arrays, and get file
 * icons. The last two save and restore a form's size in the FormTamanhos table. The methods keep
 * no state between calls, and each database helper opens and closes its own SqlConnection from the
 * connection string it is given.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace WinJalridorLib
{
    public static class Efun
    {
        /// <summary>
        /// Mensagem modal com um botão por texto em botoes; devolve o número (1, 2, ...) do botão
        /// premido, 0 se a janela for fechada de outra forma. "&lt;br&gt;&lt;/br&gt;" muda de
        /// linha. tipo: "warn", "error" ou "info". Depois dos textos podem vir duas Color: a cor
        /// do texto e a do fundo.
        /// </summary>
        public static int AlertB(string mensagem, string titulo, string tipo, params object[] botoes)
        {
            // Only a button's click handler changes this, so closing the window any other way (the
            // title bar X, Alt+F4) returns 0.
            int resposta = 0;
            // The form is disposed when the using block ends, after ShowDialog has returned, so
            // resposta is read only once the dialog is closed.
            using (Form f = new Form())
            {
                f.Font = new Font("Verdana", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                f.Text = titulo;
                f.FormBorderStyle = FormBorderStyle.FixedDialog;
                f.MinimizeBox = false;
                f.MaximizeBox = false;
                f.ShowInTaskbar = false;
                f.StartPosition = FormStartPosition.CenterParent;

                PictureBox pic = new PictureBox();
                // Any tipo other than "error" or "warn", including null or unknown text, gets the
                // information icon.
                pic.Image = (tipo == "error" ? SystemIcons.Error : tipo == "warn" ? SystemIcons.Warning : SystemIcons.Information).ToBitmap();
                pic.Location = new Point(15, 15);
                pic.Size = new Size(32, 32);
                f.Controls.Add(pic);

                Label label = new Label();
                label.AutoSize = true;
                // A height of 0 leaves the height free while the text wraps at 450 pixels, so
                // PreferredSize.Height below grows with long messages.
                label.MaximumSize = new Size(450, 0);
                label.Location = new Point(60, 20);
                label.Text = mensagem.Replace("<br></br>", Environment.NewLine);
                f.Controls.Add(label);

                // This first pass handles only colours. The first Color in botoes becomes the text
                // colour and every later one sets the background, so with three colours the last
                // one wins.
                int n = 0;
                foreach (object b in botoes)
                {
                    if (b is Color)
                    {
                        if (n++ == 0)
                        {
                            label.ForeColor = (Color)b;
                        }
                        else
                        {
                            f.BackColor = (Color)b;
                        }
                    }
                }

                // Buttons start 15 pixels below whichever ends lower: the wrapped label or the
                // 32-pixel icon, whose bottom is at 47.
                int y = Math.Max(label.Top + label.PreferredSize.Height, pic.Bottom) + 15;
                int x = 15;
                int numero = 0;
                foreach (object b in botoes)
                {
                    // Colours and other non-string values get no button and no number, so the
                    // numbering counts only strings: for "Sim", Color.Red, "Não" the buttons
                    // return 1 and 2.
                    if (!(b is string))
                    {
                        continue;
                    }
                    // The click delegate captures a fresh local on each pass; if it captured
                    // numero itself, every button would return the final count.
                    int este = ++numero;
                    Button but = new Button();
                    but.FlatStyle = FlatStyle.Flat;
                    but.BackColor = SystemColors.Control;
                    but.ForeColor = SystemColors.ControlText;
                    but.Text = (string)b;
                    but.Location = new Point(x, y);
                    but.Size = new Size(99, 30);
                    but.TabIndex = numero;
                    but.Click += delegate { resposta = este; f.Close(); };
                    f.Controls.Add(but);
                    // Buttons are 99 wide with a 6-pixel gap between them, so after two buttons x
                    // is 225.
                    x += 105;
                }
                // The width is whichever is larger: the button row (x + 10, which is 235 for two
                // buttons) or the label plus a 20-pixel margin. The height adds the 30-pixel
                // button and 12 pixels below it.
                f.ClientSize = new Size(Math.Max(x + 10, label.Left + label.PreferredSize.Width + 20), y + 42);
                f.ShowDialog();
            }
            return resposta;
        }

        /// <summary>
        /// Enter passa ao controlo seguinte (excepto numa caixa de várias linhas): devolve true e
        /// anula a tecla; qualquer outra tecla fica como está e devolve false.
        /// </summary>
        public static bool ControlEnter(Form f, ref char tecla)
        {
            if (tecla != (char)Keys.Enter)
            {
                return false;
            }
            // A form's ActiveControl can be a container such as a UserControl, so the loop
            // descends to the control that actually has focus before testing for a multiline box.
            Control c = f.ActiveControl;
            while (c is ContainerControl && ((ContainerControl)c).ActiveControl != null)
            {
                c = ((ContainerControl)c).ActiveControl;
            }
            // Multiline text boxes keep Enter for a new line, and tecla is left unchanged for
            // them.
            if (c == null || (c is TextBoxBase && ((TextBoxBase)c).Multiline))
            {
                return false;
            }
            // Focus moves forward from the form's top-level active control, over tab stops only,
            // into nested containers, and wraps from the last control back to the first.
            f.SelectNextControl(f.ActiveControl, true, true, true, true);
            // Setting (char)0, together with the true result, tells the caller that Enter was
            // consumed.
            tecla = (char)0;
            return true;
        }

        /// <summary>
        /// Converts a database value to int. Null, DBNull and any value whose text is empty give 0.
        /// Anything else goes through Convert.ToInt32, which rounds a double to the nearest even
        /// integer (2.5 gives 2) and throws on non-numeric text.
        /// </summary>
        public static int drint(object valor)
        {
            if (valor == null || valor is DBNull || valor.ToString() == "")
            {
                return 0;
            }
            return Convert.ToInt32(valor);
        }

        public static double drdouble(object valor)
        {
            if (valor == null || valor is DBNull || valor.ToString() == "")
            {
                return 0;
            }
            return Convert.ToDouble(valor);
        }

        /// <summary>A data do texto em "yyyy-MM-dd"; "" quando vazio ou não é uma data.</summary>
        public static string PData(string data)
        {
            DateTime d;
            // TryParse uses the current culture, so the day/month order it accepts depends on the
            // machine's settings. A null input simply fails and returns "".
            if (DateTime.TryParse(data, out d))
            {
                // Only the date part is kept, and any time of day is dropped.
                return d.ToString("yyyy-MM-dd");
            }
            return "";
        }

        public static byte[] FileToBlob(string ficheiro)
        {
            // Reads the whole file into memory in one array, ready to store in a binary column.
            return File.ReadAllBytes(ficheiro);
        }

        public static void BlobToFile(object blob, string ficheiro)
        {
            // blob must be a byte[], such as a value read from a varbinary column. DBNull or any
            // other type fails the cast with InvalidCastException, and an existing file is
            // overwritten.
            File.WriteAllBytes(ficheiro, (byte[])blob);
        }

        /// <summary>
        /// O ícone associado ao ficheiro (16x16 quando pequeno); um ficheiro que não existe fica
        /// com o ícone genérico.
        /// </summary>
        public static Icon GetAssociatedIcon(string ficheiro, bool pequeno)
        {
            Icon icon = File.Exists(ficheiro) ? Icon.ExtractAssociatedIcon(ficheiro) : SystemIcons.WinLogo;
            // The Icon(Icon, width, height) constructor picks the entry in the icon's set of sizes
            // that is closest to 16x16.
            return pequeno ? new Icon(icon, 16, 16) : icon;
        }

        /// <summary>Repõe o tamanho do form guardado em FormTamanhos com a chave.</summary>
        public static void ReadFormSetings(string chave, Form f, string connstr)
        {
            using (SqlConnection conn = new SqlConnection(connstr))
            using (SqlCommand cmd = new SqlCommand("Select largura,altura from FormTamanhos where chave=@chave", conn))
            {
                // The key is sent as VarChar(100), the same way SaveFormSetings writes it.
                cmd.Parameters.Add("@chave", SqlDbType.VarChar, 100).Value = chave;
                conn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    // With no stored row the form keeps its current size. A NULL width or height
                    // reads as 0 through drint.
                    if (dr.Read())
                    {
                        f.Size = new Size(drint(dr["largura"]), drint(dr["altura"]));
                    }
                }
            }
        }

        public static void SaveFormSetings(string chave, Form f, string connstr)
        {
            using (SqlConnection conn = new SqlConnection(connstr))
            using (SqlCommand cmd = new SqlCommand("Update FormTamanhos set largura=@largura,altura=@altura where chave=@chave", conn))
            {
                cmd.Parameters.Add("@chave", SqlDbType.VarChar, 100).Value = chave;
                cmd.Parameters.Add("@largura", SqlDbType.Int).Value = f.Width;
                cmd.Parameters.Add("@altura", SqlDbType.Int).Value = f.Height;
                conn.Open();
                // The update runs first. When no row matched the key, the same command and
                // parameters are reused to insert one, so after the first save each key has a
                // single row.
                if (cmd.ExecuteNonQuery() == 0)
                {
                    cmd.CommandText = "Insert into FormTamanhos (chave,largura,altura) values (@chave,@largura,@altura)";
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
