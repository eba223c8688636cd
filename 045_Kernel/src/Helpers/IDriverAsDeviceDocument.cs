namespace Kernel.Helpers
{
    /// <summary>
    /// Interface utilizada para os documentos de drivers que sejam configurados para
    /// funcionar como um device de dama plataforma do DecisionMaker.
    /// </summary>
    public interface IDriverAsDeviceDocument
    {
        /// <summary>
        /// Device status values, with read and write status kept apart.
        /// </summary>
        string FullNameDocument { get; }

        string Status { get; }

        string StatusRead { get; }

        string StatusWrite { get; }

        /// <summary>
        /// Valor que determina se um documento de um driver pode ser visto como um device
        /// igual a um device de driver de uma planta ou simulador.
        /// </summary>
        bool IsDriverDevice { get; set; }

        /// <summary>
        /// Nome que será utilizado como canal de comunicação para sincronizar um tag.
        /// O sincronizador (DriverGroup) verifica se um documento implementa
        /// esta interface, caso sim, ele converte um tag de device para o novo device.
        /// </summary>
        string GetChannelName(bool isFullPath);
        
        /// <summary>
        /// Copy and send of device values for a driver used as a device.
        /// </summary>
        void CopyDeviceValue();

        void SendDeviceValue();
    }
}
