/*
 * Creates the logical unit behind an item's logic, named by the stored function name or, failing
 * that, by the owning container's name, always with the item parameter signature. Clone copies
 * only the code into a fresh instance and passes it to the target object's InitLogic.
 */
using Newtonsoft.Json;
using System.ComponentModel;
using System.Runtime.Serialization;

using Kernel;
using Kernel.Logic;

namespace Graphics.Objects.ItemObjects
{
	[DataContract(Name = "GItemLogic", Namespace = "Graphics.Objects.ItemObjects")]
	public class GItemLogic : GLogic, INotifyPropertyChanged, INotifyPropertyChanging
	{
		public const string ItemParameters = "(ref object val, int index)";

		protected override void createLogicalUnit()
		{
			// Stays empty when there is no container or it is neither graphic type.
			string str = "";

			if (_container != null)
			{
				if (_container is AbstractGObject)
				{
					str = ((AbstractGObject)_container).Name.Text;
				}
				else if (_container is IGraphicObject)
				{
					str = ((IGraphicObject)_container).Name.Text;
				}
			}

			if (_fact == null)
			{
				_fact = new LogicalFactory();
			}

			// A stored function name wins over the container name.
			if (!string.IsNullOrEmpty(m_sFunctionName))
			{
				_lunit = _fact.CreateGUnitWithParameters(m_sFunctionName, ItemParameters);
			}
			else
			{
				_lunit = _fact.CreateGUnitWithParameters(str, ItemParameters);
			}

			// Keeping the factory's chosen name makes later rebuilds reuse it.
			m_sFunctionName = _lunit.FunctionName;
		}

		public object Clone(AbstractItemGraphicObject obj)
		{
			GItemLogic il = new GItemLogic
			{
				Code = this.Code,
			};

			// Only Code is copied; InitLogic on the target sets up the rest.
			obj.InitLogic(il);

			return il;
		}
	}
}
