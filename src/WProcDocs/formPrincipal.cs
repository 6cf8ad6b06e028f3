/*
 * Main window whose Processos menu opens the process list modally and whose Sair entry closes the
 * window. On Load, access rights are registered first and only then applied to the menu, so
 * entries whose Tag names a form reflect the current user; the icon is set once at construction.
 */
using System;
using System.Windows.Forms;

namespace WProcDocs
{
    /// <summary>
    /// The main window. A drop-down menu entry whose Tag names a form is enabled or disabled by
    /// the user's rights on that form.
    /// </summary>
    public class formPrincipal : Form
    {
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem menuProcessos;
        private System.Windows.Forms.ToolStripMenuItem menuProcessosProcessos;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem menuSair;

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.menuProcessos = new System.Windows.Forms.ToolStripMenuItem();
            this.menuProcessosProcessos = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuSair = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuProcessos});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(800, 25);
            this.menuStrip1.TabIndex = 0;
            // 
            // menuProcessos
            // 
            this.menuProcessos.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuProcessosProcessos,
            this.toolStripSeparator1,
            this.menuSair});
            this.menuProcessos.Name = "menuProcessos";
            this.menuProcessos.Text = "&Processos";
            // 
            // menuProcessosProcessos
            // 
            this.menuProcessosProcessos.Name = "menuProcessosProcessos";
            this.menuProcessosProcessos.Tag = "formProcessos";
            this.menuProcessosProcessos.Text = "&Processos";
            this.menuProcessosProcessos.Click += new System.EventHandler(this.menuProcessosProcessos_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // menuSair
            // 
            this.menuSair.Name = "menuSair";
            this.menuSair.Text = "&Sair";
            this.menuSair.Click += new System.EventHandler(this.menuSair_Click);
            // 
            // formPrincipal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 560);
            this.Controls.Add(this.menuStrip1);
            this.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "formPrincipal";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WProcDocs - Processos e Documentos";
            this.Load += new System.EventHandler(this.formPrincipal_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public formPrincipal()
        {
            InitializeComponent();
            MainMod.SetIcon(this);
        }

        /// <summary>
        /// Registers every form's buttons in Acessos, then applies the user's rights to the menu.
        /// </summary>
        private void formPrincipal_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            modAcessos.ProcAcessosBase();
            modAcessos.ProcessaAcessosMenu(this);
            Cursor.Current = Cursors.Default;
        }

        private void menuProcessosProcessos_Click(object sender, EventArgs e)
        {
            // Passing false builds the real list rather than a registration-only instance; the
            // using block disposes the dialog once it closes.
            using (formProcessos f = new formProcessos(false))
            {
                f.ShowDialog(this);
            }
        }

        private void menuSair_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
