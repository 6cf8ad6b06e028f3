using System;
using System.Windows.Forms;

namespace WinJalridorLib
{
    /// <summary>
    /// Dados de um ficheiro do arquivo: modo "N" (novo, o ficheiro é obrigatório) ou "A"
    /// (alterar). labelFicheiro tem o caminho escolhido; quem chama lê os campos depois de OK.
    /// </summary>
    public partial class formDocsBinsIns : Form
    {
        private string m_modo = "";

        public formDocsBinsIns(string modo, string descricao, string observacoes, string ficheiro)
        {
            InitializeComponent();
            m_modo = modo;
            txtDescricao.Text = descricao;
            txtObservacoes.Text = observacoes;
            labelFicheiro.Text = ficheiro;
        }

        private void butFicheiro_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                labelFicheiro.Text = openFileDialog1.FileName;
            }
        }

        private void butGravar_Click(object sender, EventArgs e)
        {
            if (m_modo == "N" && labelFicheiro.Text.Trim().Length == 0)
            {
                Efun.AlertB("Tem de seleccionar o ficheiro!", "Atenção", "warn", "OK");
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void butCancelar_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void formDocsBinsIns_KeyPress(object sender, KeyPressEventArgs e)
        {
            char tecla = e.KeyChar;
            e.Handled = Efun.ControlEnter(this, ref tecla);
            e.KeyChar = tecla;
        }
    }
}
