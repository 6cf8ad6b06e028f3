/*
 * Shows a C1PrintDocument modally in a maximised, centred window whose preview control fills the
 * client area; the two-argument overload sets the caption and then delegates to the first.
 */
using System.Windows.Forms;
using C1.C1Preview;

namespace ActualizaAplicacoesNET
{
    /// <summary>
    /// Janela de pré-visualização de uma listagem.
    /// </summary>
    public partial class ListagemPreview : Form
    {
        public ListagemPreview()
        {
            InitializeComponent();
        }

        public void ShowForm(C1PrintDocument doc)
        {
            this.c1PrintPreviewControl1.Document = doc;
            this.ShowDialog();
        }

        public void ShowForm(C1PrintDocument doc, string titulo)
        {
            this.Text = titulo;
            this.ShowForm(doc);
        }
    }
}
