/*
 * Adds a serialized list of item objects to a graphic object and folds each item into the base
 * behaviour. Logic collection, error checks and validation run on the base first and then on every
 * item, and disposal releases each item before the base. The constructor creates the list, and
 * disposal clears it and sets it to null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Graphics.Objects.ItemObjects;
using Kernel.Logic;

namespace Graphics.Objects;

[DataContract(Name = "AbstractObjectWithItems", Namespace = "Graphics.Objects")]
public abstract class AbstractObjectWithItems : AbstractGObject
{
    [DataMember(Name = "ItemsList")]
    List<IItemGraphicObject> itemsList;
    [Editors.HideProperty]
    [System.ComponentModel.Browsable(false)]
    public List<IItemGraphicObject> ItemsList => itemsList;

    public override void GetLogics(IList<ILogicalUnit> units)
    {
        base.GetLogics(units);
        // A null list, as after disposal, adds nothing beyond the base units.
        if (ItemsList != null)
            foreach (var item in ItemsList)
                item.GetLogics(units);
    }
    public override bool HasError
    {
        get
        {
            // The first error found, whether on the base or an item, ends the check.
            if (base.HasError)
                return true;
            foreach (var item in itemsList)
            {
                if (item.HasError)
                    return true;
            }
            return false;
        }
    }
    public override bool Validate(ref List<Kernel.Messages.MessageData> errors, string fileName = "", string filePath = "")
    {
        // The base is validated with an empty path, while each item reports under "Items" with
        // this object's name text.
        bool res = base.Validate(ref errors, fileName, "");
        foreach (IItemGraphicObject item in itemsList)
            res &= item.Validate(ref errors, "Items", Name.Text, fileName);
        return res;
    }


    protected override void Dispose(bool disposing)
    {
        // Repeated calls return early on the disposed flag.
        if (disposed)
            return;

        if (disposing)
        {
            if (itemsList != null)
            {
                for (int i = 0; i < itemsList.Count; i++)
                {
                    itemsList[i].Dispose();
                    itemsList[i] = null;
                }
                itemsList.Clear();
            }
            itemsList = null;
        }

        base.Dispose(disposing);
    }

    protected AbstractObjectWithItems()
    {
        itemsList = new List<IItemGraphicObject>();
    }
}
