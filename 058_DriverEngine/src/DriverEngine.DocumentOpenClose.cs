/*
 * Manages the lifetime of driver documents in the engine. Opening loads a document from a driver
 * name and JSON path, registers it by full name, starts its driver and schedules refresh. Closing
 * reverses these steps and disconnects the shared extern DLL once no document uses it. The
 * engine-wide maps documentsByName, tagsByItem, typeStringsByDocument and externDlls are kept in
 * step here. Each extern DLL's DriverItemsDic maps a document to its driver items, and tagsByItem
 * maps each item to its tags. ApplyDriverValues pushes the current tag values into each item's
 * Values property by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using Editors;
using Kernel.Engine;
using Kernel.Tag;
using Kernel.Helpers;
using DriverEditor.Util;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        /// <summary>
        /// 把驱动文档中各项关联标签的当前值写入驱动项的 Values 属性
        /// </summary>
        /// <param name="d">驱动文档</param>
        private void ApplyDriverValues(DriverEditor.DriverDocument d)
        {
            if (d == null)
            { return; }

            string driverkey = d.GetDriverKey();

            // 驱动外设获取
            if (!this.externDlls.TryGetValue(driverkey, out DriverExternDll dll))
            { return; }
            // 没有驱动实例
            if (dll.RuntimeInstance == null)
            { return; }

            if (dll.DriverItemsDic == null)
                return;

            // 没有找到 点表地址属性列表
            if (!dll.DriverItemsDic.TryGetValue(d, out List<object> items))
                return;

            if (items == null)
                return;

            // Items without an entry in tagsByItem are skipped and keep their previous Values.
            foreach (object obj in items)
            {
                // 驱动项没有关联的标签
                if (!this.tagsByItem.TryGetValue(obj, out List<ITag> tags))
                    continue;
                if (tags == null)
                    continue;

                // 收集标签的当前值
                List<object> lbs = new List<object>();
                foreach (ITag tag in tags)
                {
                    // Values is rebuilt as a new list in tag order, so tags holding 1 and true
                    // give [1, true].
                    lbs.Add(tag.Value.Value);
                }

                // 获取属性 Values 的PropertyInfo对象，首次获取后缓存
                PropertyInfo pro = dll.ValuesProperty;
                // The PropertyInfo is looked up once from the first item's runtime type, cached on
                // the DLL, and reused for every later item and document of that DLL.
                if (pro == null)
                {
                    pro = obj.GetType().GetProperty("Values");
                    dll.ValuesProperty = pro;
                }
                pro.SetValue(obj, lbs);
            }
        }

        /// <summary>
        /// 打开驱动文档并启动驱动
        /// </summary>
        /// <param name="d">驱动</param>
        /// <param name="i">驱动json文件path</param>
        private void OpenDocument(string d, string i)
        {
            DriverEditor.DriverDocument o = DriverUtil.GetDriverDocument(d, i);

            // 驱动为空则退出
            if (o == null)
            { return; }

            // CloseDocument derives its own key from d and i by path resolution, so the entry is
            // removed only when that key equals FullName.
            if (this.documentsByName.ContainsKey(o.FullName))
            {   // 驱动已经打开，先关闭
                this.CloseDocument(d, i);
            }

            this.documentsByName.Add(o.FullName, o);

            // 启动驱动
            this.StartDriver(o, false);
            // Refresh is scheduled only after the driver has been started.
            this.ScheduleRefresh(o);
        }

        /// <summary>
        /// 关闭驱动文档并释放驱动外设
        /// </summary>
        /// <param name="d">驱动</param>
        /// <param name="i">驱动json文件path</param>
        private void CloseDocument(string d, string i)
        {
            DriverEditor.DriverDocument o;

            // 切换为绝对地址
            d = Paths.GetFullNameFromPath(Paths.FormPath(Paths.DriverPath, Paths.FormPath(i, d))).Replace('\\', '/');

            if (!this.documentsByName.ContainsKey(d))
            { return; }

            o = this.documentsByName[d];

            if (o == null)
            {   //  为空则返回
                return;
            }
            // IsFinishing stays true for the whole teardown and is reset in finally, even when a
            // step throws.
            o.IsFinishing = true;

            try
            {
                // Blocks the calling thread for one second before the document is detached.
                System.Threading.Thread.Sleep(1000);

                // 移除文档
                this.DetachDocument(o, d);

                string driverKey = o.GetDriverKey();

                // 驱动外设获取
                if (!this.externDlls.TryGetValue(driverKey, out DriverExternDll dll))
                { return; }

                if (dll.DriverItemsDic == null)
                { return; }

                if (dll.DriverItemsDic.TryGetValue(o, out List<object> items))
                {
                    // 移除驱动项关联的标签
                    foreach (object obj in items)
                    {
                        if (this.tagsByItem.ContainsKey(obj))
                        {
                            this.tagsByItem.Remove(obj);
                        }
                    }
                    // Dropping this document's entry lets the count check below reach zero when it
                    // was the DLL's last user.
                    dll.DriverItemsDic.Remove(o);
                }

                // 配置列表 删除设备实例
                if (dll.ConfigurationInstance.ContainsKey(o.Name))
                {
                    dll.ConfigurationInstance.Remove(o.Name);
                }

                // The DLL is disconnected and forgotten only when no document maps to it any more.
                if (dll.DriverItemsDic.Count == 0)
                {
                    // 没有设备使用时，断开并移除驱动外设
                    this.DisconnectDll(driverKey, this.externDlls[driverKey]);
                    this.externDlls.Remove(driverKey);
                }
            }
            catch
            {

            }
            finally
            {
                if (o != null)
                {   // 设置文档正在停止 为false
                    o.IsFinishing = false;
                }
            }
        }

        /// <summary>
        /// 从引擎中分离驱动文档
        /// </summary>
        /// <param name="d">驱动文档</param>
        /// <param name="i">驱动文档的完整路径</param>
        private void DetachDocument(DriverEditor.DriverDocument d, string i)
        {
            if (d == null)
            { return; }

            // The entry is removed by the resolved path i, not by d.FullName.
            this.documentsByName.Remove(i);

            if (this.typeStringsByDocument.ContainsKey(d))
            {
                this.typeStringsByDocument.Remove(d);
            }

            this.StopRefresh(d);
            // 取消订阅
            d.Subscribe(this, false, this.tagEventsByName);
            d.Close();
        }
    }
}
