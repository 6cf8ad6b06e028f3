/*
 * Starts one database server process for the whole test run, runs SQL against it, and answers the
 * modal windows that forms open during tests. BaseDados.Inicia must run before Exec or Valor,
 * because it is what sets MainMod.connWProcDocs. Dialogos keeps a first-in, first-out queue of
 * answers. A Windows Forms timer checks that queue every 30 ms against the newest visible modal
 * form. Both classes keep static state, which is why test parallelization is turned off.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WProcDocs.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in once for the run, on a free port, with a fresh database made
    /// from WProcDocs.sql sent as one batch, and points MainMod at it as user sa.
    /// </summary>
    public static class BaseDados
    {
        static Process servidor;
        public static string Raiz;

        /// <summary>
        /// Only the first call starts the server. Later calls just clear any queued answers and set
        /// SQLLogin back to sa.
        /// </summary>
        public static void Inicia()
        {
            Dialogos.Limpa();
            if (servidor != null)
            {
                MainMod.SQLLogin = "sa";
                return;
            }
            Raiz = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Raiz, "WProcDocs.sln")))
                Raiz = Path.GetDirectoryName(Raiz.TrimEnd('/'));
            // Binding to port 0 makes the operating system pick a free port. The listener is then
            // stopped so the server can take that port. The port number also goes into the
            // database file name.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int porta = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string ficheiro = Path.Combine(Path.GetTempPath(), "wprocdocs-teste-" + porta + ".db");
            File.Delete(ficheiro);
            string dll = Directory.GetFiles(Path.Combine(Raiz, "stubs/SqlServer/bin"), "SqlServer.dll", SearchOption.AllDirectories).First();
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", string.Format("\"{0}\" --port {1} --db \"{2}\"", dll, porta, ficheiro));
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            servidor = Process.Start(psi);
            while (!servidor.StandardOutput.ReadLine().Contains("listening")) { }
            // On domain unload or process exit, the server is killed and its database file is
            // deleted.
            EventHandler termina = (s, e) => { servidor.Kill(); File.Delete(ficheiro); };
            AppDomain.CurrentDomain.DomainUnload += termina;
            AppDomain.CurrentDomain.ProcessExit += termina;
            MainMod.connWProcDocs = string.Format("Data Source=127.0.0.1,{0};Initial Catalog=WProcDocs;User ID=sa;Password=x", porta);
            MainMod.SQLLogin = "sa";
            // The whole script is sent as one command with no parameters.
            Exec(File.ReadAllText(Path.Combine(Raiz, "src/WProcDocs/WProcDocs.sql")));
        }

        /// <summary>
        /// Each call opens its own connection and returns the number of rows affected.
        /// </summary>
        public static int Exec(string sql, params object[] valores)
        {
            using (SqlConnection c = new SqlConnection(MainMod.connWProcDocs))
            {
                c.Open();
                return Comando(c, sql, valores).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row.
        /// </summary>
        public static object Valor(string sql, params object[] valores)
        {
            using (SqlConnection c = new SqlConnection(MainMod.connWProcDocs))
            {
                c.Open();
                return Comando(c, sql, valores).ExecuteScalar();
            }
        }

        static SqlCommand Comando(SqlConnection c, string sql, object[] valores)
        {
            SqlCommand cmd = new SqlCommand(sql, c);
            for (int i = 0; i < valores.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, valores[i] ?? DBNull.Value);
            return cmd;
        }
    }

    /// <summary>
    /// Answers the modal windows a form opens: each answer waits for the next visible form that it
    /// matches and acts on it from inside that window's message loop.
    /// </summary>
    public static class Dialogos
    {
        static readonly System.Collections.Generic.List<Func<Form, bool>> respostas = new System.Collections.Generic.List<Func<Form, bool>>();
        static Timer relogio;
        /// <summary>
        /// Forms that have been handed an answer, so a window that is still open is not offered to
        /// the next one.
        /// </summary>
        static readonly System.Collections.Generic.HashSet<Form> respondidos = new System.Collections.Generic.HashSet<Form>();

        /// <summary>Queues an action for the next open form of type T.</summary>
        public static void Quando<T>(Action<T> accao) where T : Form
        {
            // A form of another type makes the answer return false, so it stays at the head of the
            // queue.
            Responde(f => { if (!(f is T)) return false; accao((T)f); return true; });
        }

        /// <summary>Presses the button with this text in the next form that has one (AlertB).</summary>
        public static void Botao(string texto, Action<string> mensagem = null)
        {
            Responde(f =>
            {
                // Ampersand mnemonics are ignored, so "&Sim" matches "Sim".
                Button b = Todos(f).OfType<Button>().FirstOrDefault(x => x.Text.Replace("&", "") == texto);
                if (b == null) return false;
                // The label texts are joined with spaces and passed on before the click closes the
                // form.
                if (mensagem != null) mensagem(string.Join(" ", Todos(f).OfType<Label>().Select(x => x.Text)));
                b.PerformClick();
                return true;
            });
        }

        public static int Pendentes { get { return respostas.Count; } }

        public static void Limpa() { respostas.Clear(); }

        static void Responde(Func<Form, bool> r)
        {
            respostas.Add(r);
            if (relogio == null)
            {
                // Created once, on the first queued answer. It ticks only while a message loop is
                // running, for example inside ShowDialog.
                relogio = new Timer { Interval = 30 };
                relogio.Tick += (s, e) =>
                {
                    if (respostas.Count == 0) return;
                    // LastOrDefault picks the most recently opened window that qualifies. Only the
                    // answer at the head of the queue is tried on each tick.
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && x.Modal && !respondidos.Contains(x));
                    if (f == null) return;
                    // Taken off before it runs, so an answer that opens another window lets the
                    // next answer reach that one.
                    Func<Form, bool> r = respostas[0];
                    respostas.RemoveAt(0);
                    respondidos.Add(f);
                    if (!r(f))
                    {
                        // A rejected form becomes eligible again, and the answer goes back to the
                        // head to retry on a later tick.
                        respondidos.Remove(f);
                        respostas.Insert(0, r);
                    }
                };
                relogio.Start();
            }
        }

        /// <summary>
        /// Depth-first: each control comes before its own children.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<Control> Todos(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in Todos(x)) yield return y;
            }
        }
    }
}
