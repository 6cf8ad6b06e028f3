namespace ActualizaAplicacoesNET
{
    /// <summary>
    /// Salto de página pedido por uma listagem (linha onde o material acabaria).
    /// </summary>
    public delegate void SaltoHandler(double linha);
}
