using System;
using System.Windows.Forms;
using WinJalridorLib;

namespace WProcDocs
{
    public static class Pesquisas
    {
        public static void PesquisaClassifica(object txtCodigo, object lblDescricao, bool browse, string todos)
        {
            WinPesca pesq = new WinPesca();

            // Four is the same value in all eight methods.
            pesq.ZerarNumZeros = 4;

            // In SQL, codigo=codigo is true for every row whose codigo is not NULL. The query
            // therefore already has a WHERE clause. Rows with a NULL codigo are left out, because
            // NULL=NULL is not true.
            pesq.SQLQuery = "Select * from classificacao where codigo=codigo ";

            // These clauses are left empty, so no extra filter, grouping or ordering is added to
            // the base query.
            pesq.SQLAndWhere = "";
            pesq.SQLGroupBy = "";

            pesq.SQLOrderBy = "";

            // These fields pair with the controls below by position: codigo goes to txtCodigo and
            // descricao goes to lblDescricao.
            pesq.CamposRetornar(new string[] { "codigo", "descricao" });

            pesq.ControlosRetornar(new object[] { txtCodigo, lblDescricao });

            pesq.ConnectionString = MainMod.connWProcDocs;

            pesq.TabelaNumRegisto = "classificacao";

            // Indexes 0 and 1 match those array positions. Reordering either array without
            // changing these indexes would swap which field is treated as code and which as
            // description.
            pesq.IndexCodigo = 0;

            pesq.IndexDescricao = 1;

            pesq.TipoSQL = "sql";

            // The two grid columns show code and description, 70 and 250 wide, left aligned.
            pesq.Grid.CriaColuna("Codigo", "Código", typeof(String), 70, "L", "", "", false, false);
            pesq.Grid.CriaColuna("Descricao", "Descrição", typeof(String), 250, "L", "", "", false, false);

            pesq.Pesquisa(browse);


            if (!browse)
            {
                if (((TextBox)txtCodigo).Text.Length == 0 && todos.Length > 0)
                {
                    ((Label)lblDescricao).Text = todos;
                }
            }
        }

        /// <summary>
        /// Same setup as PesquisaClassifica, run against the Situacoes table.
        /// </summary>
        public static void PesquisaSituacoes(object txtCodigo, object lblDescricao, bool browse, string todos)
        {
            WinPesca pesq = new WinPesca();

            pesq.ZerarNumZeros = 4;

            pesq.SQLQuery = "Select * from Situacoes where codigo=codigo ";

            pesq.SQLAndWhere = "";
            pesq.SQLGroupBy = "";

            pesq.SQLOrderBy = "";

            pesq.CamposRetornar(new string[] { "codigo", "descricao" });

            pesq.ControlosRetornar(new object[] { txtCodigo, lblDescricao });

            pesq.ConnectionString = MainMod.connWProcDocs;

            // This value is written in lower case here, while the query names the table Situacoes.
            pesq.TabelaNumRegisto = "situacoes";

            pesq.IndexCodigo = 0;

            pesq.IndexDescricao = 1;

            pesq.TipoSQL = "sql";

            pesq.Grid.CriaColuna("Codigo", "Código", typeof(String), 70, "L", "", "", false, false);
            pesq.Grid.CriaColuna("Descricao", "Descrição", typeof(String), 250, "L", "", "", false, false);

            pesq.Pesquisa(browse);


            if (!browse)
            {
                if (((TextBox)txtCodigo).Text.Length == 0 && todos.Length > 0)
                {
                    ((Label)lblDescricao).Text = todos;
                }
            }
        }

        public static void PesquisaLocalizacao(object txtCodigo, object lblDescricao, bool browse, string todos)
        {
            WinPesca pesq = new WinPesca();

            pesq.ZerarNumZeros = 4;

            pesq.SQLQuery = "Select * from Localizacao where codigo=codigo ";

            pesq.SQLAndWhere = "";
            pesq.SQLGroupBy = "";

            pesq.SQLOrderBy = "";

            pesq.CamposRetornar(new string[] { "codigo", "descricao" });

            pesq.ControlosRetornar(new object[] { txtCodigo, lblDescricao });

            pesq.ConnectionString = MainMod.connWProcDocs;

            pesq.TabelaNumRegisto = "localizacao";

            pesq.IndexCodigo = 0;

            pesq.IndexDescricao = 1;

            pesq.TipoSQL = "sql";

            pesq.Grid.CriaColuna("Codigo", "Código", typeof(String), 70, "L", "", "", false, false);
            pesq.Grid.CriaColuna("Descricao", "Descrição", typeof(String), 250, "L", "", "", false, false);

            pesq.Pesquisa(browse);


            if (!browse)
            {
                // Reads the TextBox after Pesquisa(false), so the check sees any code that
                // Pesquisa put into it.
                if (((TextBox)txtCodigo).Text.Length == 0 && todos.Length > 0)
                {
                    ((Label)lblDescricao).Text = todos;
                }
            }
        }
        /// <summary>
        /// Same setup, run against Freguesias, with a 70/250 column layout.
        /// </summary>
        public static void PesquisaFreguesias(object txtCodigo, object lblDescricao, bool browse, string todos)
        {
            WinPesca pesq = new WinPesca();

            pesq.ZerarNumZeros = 4;

            pesq.SQLQuery = "Select * from Freguesias where codigo=codigo ";

            pesq.SQLAndWhere = "";
            pesq.SQLGroupBy = "";

            pesq.SQLOrderBy = "";

            // Freguesias returns the same two fields as the other methods, so IndexCodigo 0 and
            // IndexDescricao 1 still apply.
            pesq.CamposRetornar(new string[] { "codigo", "descricao"});

            pesq.ControlosRetornar(new object[] { txtCodigo, lblDescricao });

            pesq.ConnectionString = MainMod.connWProcDocs;

            pesq.TabelaNumRegisto = "freguesias";

            pesq.IndexCodigo = 0;

            pesq.IndexDescricao = 1;

            pesq.TipoSQL = "sql";

            pesq.Grid.CriaColuna("Codigo", "Código", typeof(String), 70, "L", "", "", false, false);
            pesq.Grid.CriaColuna("Descricao", "Descrição", typeof(String), 250, "L", "", "", false, false);

            pesq.Pesquisa(browse);


            if (!browse)
            {
                if (((TextBox)txtCodigo).Text.Length == 0 && todos.Length > 0)
                {
                    ((Label)lblDescricao).Text = todos;
                }
            }
        }

        /// <summary>
        /// Same setup, run against Profissoes. TabelaNumRegisto keeps the table's capitalised name
        /// here.
        /// </summary>
        public static void PesquisaProfissoes(object txtCodigo, object lblDescricao, bool browse, string todos)
        {
            WinPesca pesq = new WinPesca();

            pesq.ZerarNumZeros = 4;

            pesq.SQLQuery = "Select * from Profissoes where codigo=codigo ";

            pesq.SQLAndWhere = "";
            pesq.SQLGroupBy = "";

            pesq.SQLOrderBy = "";

            pesq.CamposRetornar(new string[] { "codigo", "descricao" });

            pesq.ControlosRetornar(new object[] { txtCodigo, lblDescricao });

            pesq.ConnectionString = MainMod.connWProcDocs;

            pesq.TabelaNumRegisto = "Profissoes";

            pesq.IndexCodigo = 0;

            pesq.IndexDescricao = 1;

            pesq.TipoSQL = "sql";

            pesq.Grid.CriaColuna("Codigo", "Código", typeof(String), 70, "L", "", "", false, false);
            pesq.Grid.CriaColuna("Descricao", "Descrição", typeof(String), 250, "L", "", "", false, false);

            pesq.Pesquisa(browse);


            if (!browse)
            {
                if (((TextBox)txtCodigo).Text.Length == 0 && todos.Length > 0)
                {
                    ((Label)lblDescricao).Text = todos;
                }
            }
        }


         /// <summary>
         /// Same setup, run against the Capas table.
         /// </summary>
         public static void PesquisaCapas(object txtCodigo, object lblDescricao, bool browse, string todos)
        {
            WinPesca pesq = new WinPesca();

            pesq.ZerarNumZeros = 4;

            pesq.SQLQuery = "Select * from Capas where codigo=codigo ";

            pesq.SQLAndWhere = "";
            pesq.SQLGroupBy = "";

            pesq.SQLOrderBy = "";

            pesq.CamposRetornar(new string[] { "codigo", "descricao" });

            pesq.ControlosRetornar(new object[] { txtCodigo, lblDescricao });

            pesq.ConnectionString = MainMod.connWProcDocs;

            pesq.TabelaNumRegisto = "Capas";

            pesq.IndexCodigo = 0;

            pesq.IndexDescricao = 1;

            // TipoSQL is "sql" in every method, so all eight searches are configured the same way
            // here.
            pesq.TipoSQL = "sql";

            pesq.Grid.CriaColuna("Codigo", "Código", typeof(String), 70, "L", "", "", false, false);
            pesq.Grid.CriaColuna("Descricao", "Descrição", typeof(String), 250, "L", "", "", false, false);

            pesq.Pesquisa(browse);


            if (!browse)
            {
                if (((TextBox)txtCodigo).Text.Length == 0 && todos.Length > 0)
                {
                    ((Label)lblDescricao).Text = todos;
                }
            }
        }

        /// <summary>
        /// Same setup, run against CodigosPostais. Only the code column differs.
        /// </summary>
        public static void PesquisaCodigosPostais(object txtCodigo, object lblDescricao, bool browse, string todos)
        {
            WinPesca pesq = new WinPesca();

            pesq.ZerarNumZeros = 4;

            pesq.SQLQuery = "Select * from CodigosPostais where codigo=codigo ";

            pesq.SQLAndWhere = "";
            pesq.SQLGroupBy = "";

            pesq.SQLOrderBy = "";

            pesq.CamposRetornar(new string[] { "codigo", "descricao" });

            pesq.ControlosRetornar(new object[] { txtCodigo, lblDescricao });

            pesq.ConnectionString = MainMod.connWProcDocs;

            pesq.TabelaNumRegisto = "CodigosPostais";

            pesq.IndexCodigo = 0;

            pesq.IndexDescricao = 1;

            pesq.TipoSQL = "sql";

            // The code column is 150 wide here instead of the 70 used by the other seven methods.
            pesq.Grid.CriaColuna("Codigo", "Código", typeof(String), 150, "L", "", "", false, false);
            pesq.Grid.CriaColuna("Descricao", "Descrição", typeof(String), 250, "L", "", "", false, false);

            pesq.Pesquisa(browse);


            if (!browse)
            {
                if (((TextBox)txtCodigo).Text.Length == 0 && todos.Length > 0)
                {
                    ((Label)lblDescricao).Text = todos;
                }
            }
        }

        /// <summary>
        /// Same setup, run against Parentescos. Changing the shared configuration means editing all
        /// eight methods, because each one repeats it in full.
        /// </summary>
        public static void PesquisaParentescos(object txtCodigo, object lblDescricao, bool browse, string todos)
        {
            WinPesca pesq = new WinPesca();

            pesq.ZerarNumZeros = 4;

            pesq.SQLQuery = "Select * from Parentescos where codigo=codigo ";

            pesq.SQLAndWhere = "";
            pesq.SQLGroupBy = "";

            pesq.SQLOrderBy = "";

            pesq.CamposRetornar(new string[] { "codigo", "descricao" });

            pesq.ControlosRetornar(new object[] { txtCodigo, lblDescricao });

            pesq.ConnectionString = MainMod.connWProcDocs;

            pesq.TabelaNumRegisto = "Parentescos";

            pesq.IndexCodigo = 0;

            pesq.IndexDescricao = 1;

            pesq.TipoSQL = "sql";

            pesq.Grid.CriaColuna("Codigo", "Código", typeof(String), 70, "L", "", "", false, false);
            pesq.Grid.CriaColuna("Descricao", "Descrição", typeof(String), 250, "L", "", "", false, false);

            pesq.Pesquisa(browse);


            if (!browse)
            {
                if (((TextBox)txtCodigo).Text.Length == 0 && todos.Length > 0)
                {
                    ((Label)lblDescricao).Text = todos;
                }
            }
        }
    }
}
