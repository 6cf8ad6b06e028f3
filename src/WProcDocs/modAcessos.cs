/*
 * Entry points through which the WProcDocs forms reach the access-control library. Each call
 * builds an Acessos object, points it at MainMod.connWProcDocs, does one job and disposes it.
 * ProcessaAcessos and ProcessaAcessosMenu apply the saved rights of MainMod.SQLLogin to a form's
 * buttons or to its menu, and TemAcesso answers a single yes-or-no check for a named control.
 * ProcAcessosBase works the other way: it creates the application's forms one after another only
 * so that their names, captions and buttons are written into the Acessos table, where rights can
 * then be set against them.
 */
using System.Windows.Forms;
using WinJalridorLib;

namespace WProcDocs
{
    public static class modAcessos
    {
        /// <summary>
        /// Enables or disables buttons on an already built form according to the rows stored for
        /// the current login; for the sa login nothing is changed. Call it after the form's
        /// controls exist, since it searches them by name.
        /// </summary>
        internal static void ProcessaAcessos(Form f)
        {
            Acessos a = new Acessos();
            a.SetConnectionString(MainMod.connWProcDocs);
            a.ProcessaAcessos(f,MainMod.SQLLogin);
            a.Dispose();
        }

        /// <summary>
        /// Applies the same login's rights to the form's menu items, using the form name kept in
        /// each item's Tag; menus placed inside other containers are not reached.
        /// </summary>
        internal static void ProcessaAcessosMenu(Form f)
        {
            Acessos a = new Acessos();
            a.SetConnectionString(MainMod.connWProcDocs);
            a.ProcessaMenu(f,MainMod.SQLLogin);
            a.Dispose();
        }

        /// <summary>
        /// Looks the control up by the form's Name, not its caption, so stored rows must use the
        /// designer name. Returns true for sa, and false when no row matches or the stored Enabled
        /// is zero.
        /// </summary>
        internal static bool TemAcesso(Form f, string controlname,string utilizador)
        {
            bool acesso = false;
           
            Acessos a = new Acessos();
            a.SetConnectionString(MainMod.connWProcDocs);
            acesso = a.TemAcesso(f.Name, controlname,utilizador);
            a.Dispose();
            return acesso;
        }

        /// <summary>
        /// Registers each listed form in the Acessos table by creating it without showing it,
        /// letting GetControlosForm read its name, caption and buttons, then disposing it. One
        /// Acessos instance and its connection string serve all the forms, while each
        /// GetControlosForm call opens and closes its own database connection.
        /// </summary>
        internal static void ProcAcessosBase()
        {
            Acessos a = new Acessos();
            a.SetConnectionString(MainMod.connWProcDocs);
            // Each form has its own try block with an empty catch, so a form whose constructor or
            // registration throws is skipped and the remaining forms are still processed; the
            // failure leaves no trace.
            try
            {
                formLocalizacao f = new formLocalizacao(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formLocalizacaoImprimir f = new formLocalizacaoImprimir(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formClassificacao f = new formClassificacao(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formClassificacaoImprimir f = new formClassificacaoImprimir(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formSituacoes f = new formSituacoes(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formSituacoesImprimir f = new formSituacoesImprimir(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formFreguesias f = new formFreguesias(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formFreguesiasImprimir f = new formFreguesiasImprimir(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formParentescos f = new formParentescos(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formParentescosImprimir f = new formParentescosImprimir(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }

            try
            {
                formDocumentos f = new formDocumentos(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formDocumentosImprimir f = new formDocumentosImprimir(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formPostais f = new formPostais(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formPostaisImprimir f = new formPostaisImprimir(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formImprimeDocsFalta f = new formImprimeDocsFalta(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formImprimeDocsCompletos f = new formImprimeDocsCompletos(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formImprimeProcessos f = new formImprimeProcessos(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formProfissoes f = new formProfissoes(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formProfissoesImprimir f = new formProfissoesImprimir(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formCapas f = new formCapas(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formCapasImprimir f = new formCapasImprimir(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }


            // This form and a few below take extra constructor arguments, passed as null or empty
            // strings; only the created form's controls are read here.
            try
            {
                formConfigura f = new formConfigura(true,null);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formUtilizadores f = new formUtilizadores(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formLogUtilizador f = new formLogUtilizador(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            try
            {
                formBackups f = new formBackups(true,"");
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            
            // A form not listed in this method gets no rows, so TemAcesso returns false for it for
            // every login except sa.
            try
            {
                formProcessos f = new formProcessos(true);
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
            
            try
            {
                formProcessosDocumentos f = new formProcessosDocumentos(true,"","");
                a.GetControlosForm(f);
                f.Dispose();
            }
            catch
            {

            }
    


            // Disposed only after the last form, because every GetControlosForm call above reads
            // the caption exclusion list that Dispose clears.
            a.Dispose();

        }
    }
}
