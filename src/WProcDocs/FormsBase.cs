/*
 * Declares one bare form per registered screen, each with a constructor that sets only Name, equal
 * to its class name, and Text, the caption. Most screens come in pairs: a table form, and a print
 * form whose Name adds the Imprimir suffix and whose caption is the table caption with Imprimir in
 * front. Every constructor starts with a bool, and two of them take one extra argument.
 */
using System.Windows.Forms;

// The forms that modAcessos.ProcAcessosBase registers in Acessos and that nothing else opens:
// it reads only their Name and caption.
namespace WProcDocs
{
    /// <summary>
    /// Both values are literals set in the constructor, so they are in place as soon as the form is
    /// built, with no Load event or designer code needed.
    /// </summary>
    public class formLocalizacao : Form
    {
        public formLocalizacao(bool acessos)
        {
            Name = "formLocalizacao";
            Text = "Tabela de Localizações";
        }
    }

    /// <summary>
    /// The print counterpart of formLocalizacao: the Name adds the Imprimir suffix and the caption
    /// gains Imprimir in front, so the pair yields two distinct names.
    /// </summary>
    public class formLocalizacaoImprimir : Form
    {
        public formLocalizacaoImprimir(bool acessos)
        {
            Name = "formLocalizacaoImprimir";
            Text = "Imprimir Tabela de Localizações";
        }
    }

    public class formClassificacao : Form
    {
        public formClassificacao(bool acessos)
        {
            Name = "formClassificacao";
            Text = "Tabela de Classificações";
        }
    }

    public class formClassificacaoImprimir : Form
    {
        public formClassificacaoImprimir(bool acessos)
        {
            Name = "formClassificacaoImprimir";
            Text = "Imprimir Tabela de Classificações";
        }
    }

    public class formSituacoes : Form
    {
        public formSituacoes(bool acessos)
        {
            Name = "formSituacoes";
            Text = "Tabela de Situações";
        }
    }

    public class formSituacoesImprimir : Form
    {
        public formSituacoesImprimir(bool acessos)
        {
            Name = "formSituacoesImprimir";
            Text = "Imprimir Tabela de Situações";
        }
    }

    public class formFreguesias : Form
    {
        public formFreguesias(bool acessos)
        {
            Name = "formFreguesias";
            Text = "Tabela de Freguesias";
        }
    }

    public class formFreguesiasImprimir : Form
    {
        public formFreguesiasImprimir(bool acessos)
        {
            Name = "formFreguesiasImprimir";
            Text = "Imprimir Tabela de Freguesias";
        }
    }

    public class formParentescos : Form
    {
        public formParentescos(bool acessos)
        {
            Name = "formParentescos";
            Text = "Tabela de Parentescos";
        }
    }

    public class formParentescosImprimir : Form
    {
        public formParentescosImprimir(bool acessos)
        {
            Name = "formParentescosImprimir";
            Text = "Imprimir Tabela de Parentescos";
        }
    }

    public class formDocumentos : Form
    {
        public formDocumentos(bool acessos)
        {
            Name = "formDocumentos";
            Text = "Tabela de Documentos";
        }
    }

    public class formDocumentosImprimir : Form
    {
        public formDocumentosImprimir(bool acessos)
        {
            Name = "formDocumentosImprimir";
            Text = "Imprimir Tabela de Documentos";
        }
    }

    /// <summary>
    /// The caption spells out Códigos Postais while the Name stays formPostais, identical to the
    /// class name as in every other form here.
    /// </summary>
    public class formPostais : Form
    {
        public formPostais(bool acessos)
        {
            Name = "formPostais";
            Text = "Tabela de Códigos Postais";
        }
    }

    public class formPostaisImprimir : Form
    {
        public formPostaisImprimir(bool acessos)
        {
            Name = "formPostaisImprimir";
            Text = "Imprimir Tabela de Códigos Postais";
        }
    }

    /// <summary>
    /// One of three print-only screens with no table form of its own: documents missing, processes
    /// with complete documents, and processes.
    /// </summary>
    public class formImprimeDocsFalta : Form
    {
        public formImprimeDocsFalta(bool acessos)
        {
            Name = "formImprimeDocsFalta";
            Text = "Imprimir Documentos em Falta";
        }
    }

    public class formImprimeDocsCompletos : Form
    {
        public formImprimeDocsCompletos(bool acessos)
        {
            Name = "formImprimeDocsCompletos";
            Text = "Imprimir Processos com Documentos Completos";
        }
    }

    public class formImprimeProcessos : Form
    {
        public formImprimeProcessos(bool acessos)
        {
            Name = "formImprimeProcessos";
            Text = "Imprimir Processos";
        }
    }

    public class formProfissoes : Form
    {
        public formProfissoes(bool acessos)
        {
            Name = "formProfissoes";
            Text = "Tabela de Profissões";
        }
    }

    public class formProfissoesImprimir : Form
    {
        public formProfissoesImprimir(bool acessos)
        {
            Name = "formProfissoesImprimir";
            Text = "Imprimir Tabela de Profissões";
        }
    }

    public class formCapas : Form
    {
        public formCapas(bool acessos)
        {
            Name = "formCapas";
            Text = "Tabela de Capas";
        }
    }

    public class formCapasImprimir : Form
    {
        public formCapasImprimir(bool acessos)
        {
            Name = "formCapasImprimir";
            Text = "Imprimir Tabela de Capas";
        }
    }

    /// <summary>
    /// The only constructor with an object as its second argument; like the rest it sets nothing
    /// but Name and Text.
    /// </summary>
    public class formConfigura : Form
    {
        public formConfigura(bool acessos, object configuracao)
        {
            Name = "formConfigura";
            Text = "Configuração";
        }
    }

    /// <summary>
    /// This form and formLogUtilizador below are single screens, not table and print pairs.
    /// </summary>
    public class formUtilizadores : Form
    {
        public formUtilizadores(bool acessos)
        {
            Name = "formUtilizadores";
            Text = "Utilizadores";
        }
    }

    public class formLogUtilizador : Form
    {
        public formLogUtilizador(bool acessos)
        {
            Name = "formLogUtilizador";
            Text = "Registo de Operações dos Utilizadores";
        }
    }

    public class formBackups : Form
    {
        /// <summary>
        /// Takes a folder string as its second argument; the form itself is given only its Name and
        /// caption.
        /// </summary>
        public formBackups(bool acessos, string pasta)
        {
            Name = "formBackups";
            Text = "Cópias de Segurança";
        }
    }
}
