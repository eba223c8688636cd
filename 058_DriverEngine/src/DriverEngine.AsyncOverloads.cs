using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Kernel.Engine;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        #region Перегруженные методы

        /// <summary>
        /// Перезагрузка документа с диска: закрыть документ, обнулить его, метод Engine'а и перезагрузка документа заново
        /// </summary>
        /// <param name="doc">Документ</param>
        /// <param name="tryReconnect">Попробовать ли подключиться после перезагрузки драйвера?</param>
        /// <param name="isAutoReadEnabledChanged">Признак того изменится ли состояние авточитки после перезагрузки драйвера?</param>
        public async Task RestartDocAsync(DriverEditor.DriverDocument doc, bool tryReconnect,
            bool isAutoReadEnabledChanged)
        {
            // RestartDoc runs on a thread-pool thread so the caller is not blocked while the
            // document is reloaded. Its exceptions reach the caller when this task is awaited.
            await Task.Run(() => RestartDoc(doc, tryReconnect, isAutoReadEnabledChanged));
        }

        #endregion

        /// <summary>
        /// The automatic polling refresh for the document runs on a thread-pool thread, so the
        /// caller is not blocked and any exception surfaces on await.
        /// </summary>
        public async Task CheckAutoReadAsync(DriverEditor.DriverDocument doc)
        {
            await Task.Run(() => RefreshAutoRead(doc));
        }
    }
}
