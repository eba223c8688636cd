using System.Text.Json.Serialization;

namespace Kernel.ProjectInfo
{
    /// <summary>
    /// Informações do ambiente Viewer.
    /// </summary>
    public class ViewerInfo
    {
        private bool isWeb;
        private string id;
        private string ip;
        /// <summary>
        /// The field name is spelled "conection", while the property is ConnectionTime.
        /// </summary>
        private string conectionTime;
        private string lastPingTime;

        /// <summary>
        /// Se é na rede Web.
        /// </summary>
        public bool IsWeb
        {
            get { return isWeb; }
            set { isWeb = value; }
        }

        /// <summary>
        /// Id do Viewer.
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// IP do Viewer.
        /// </summary>
        public string Ip
        {
            get { return ip; }
            set { ip = value; }
        }

        /// <summary>
        /// Horário da conexão.
        /// </summary>
        [JsonPropertyName("Connection Time")]
        public string ConnectionTime
        {
            get { return conectionTime; }
            set { conectionTime = value; }
        }

        /// <summary>
        /// Horaário do último Ping.
        /// </summary>
        [JsonPropertyName("Last Ping Time")]
        public string LastPingTime
        {
            get { return lastPingTime; }
            set { lastPingTime = value; }
        }


        /// <summary>
        /// Construtor.
        /// </summary>
        public ViewerInfo()
        {
        }


        /// <summary>
        /// Converte um json em um objeto ViewerInfo.
        /// </summary>
        /// <param name="json">Json.</param>
        /// <returns>Informações do Viewer.</returns>
        public static ViewerInfo FromJson(string json)
        {
            // Default options are case-sensitive, so keys such as "Id", "Ip" and "IsWeb" must
            // match in case; a "null" literal yields null, and invalid JSON throws JsonException.
            return System.Text.Json.JsonSerializer.Deserialize<ViewerInfo>(json);
        }
    }
};
