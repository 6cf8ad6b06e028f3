using System.Drawing;
using System.IO;

namespace FenraLinLib
{
    public static class Funcoes
    {
        /// <summary>
        /// A imagem guardada nos bytes (PNG, JPEG, BMP, ...). O stream fica aberto porque a
        /// Image precisa dele enquanto existir.
        /// </summary>
        public static Image ByteArrayToImage(byte[] bytes)
        {
            return Image.FromStream(new MemoryStream(bytes));
        }
    }
}
