using System.Drawing;
using System.Resources;

namespace WProcDocs.Properties
{
    /// <summary>
    /// Button images and the program icon kept in Resources.resx (embedded as
    /// WProcDocs.Properties.Resources.resources).
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("WProcDocs.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        private static Bitmap Imagem(string nome)
        {
            return (Bitmap)ResourceManager.GetObject(nome);
        }

        internal static Bitmap adicionar { get { return Imagem("adicionar"); } }
        internal static Bitmap alterar { get { return Imagem("alterar"); } }
        internal static Bitmap alterar16 { get { return Imagem("alterar16"); } }
        internal static Bitmap Cancelar { get { return Imagem("Cancelar"); } }
        internal static Bitmap documentos { get { return Imagem("documentos"); } }
        internal static Bitmap Eliminar { get { return Imagem("Eliminar"); } }
        internal static Bitmap eliminar16 { get { return Imagem("eliminar16"); } }
        internal static Bitmap extrair { get { return Imagem("extrair"); } }
        internal static Bitmap Fechar1 { get { return Imagem("Fechar1"); } }
        internal static Bitmap ficheiros { get { return Imagem("ficheiros"); } }
        internal static Bitmap Gravar { get { return Imagem("Gravar"); } }
        internal static Bitmap novo16 { get { return Imagem("novo16"); } }
        internal static Bitmap procuratab161 { get { return Imagem("procuratab161"); } }
        internal static Bitmap refresh { get { return Imagem("refresh"); } }
        internal static Bitmap ver { get { return Imagem("ver"); } }
        internal static Icon Icone { get { return (Icon)ResourceManager.GetObject("Icone"); } }
    }
}
