/*
 * Writes a new value into a tag property while holding a lock on the instance. The write takes one
 * of two paths. If the incoming value has the same runtime type as the stored one, it is stored as
 * is. Otherwise it is first converted to the property's declared type, and a failed conversion
 * falls back to the typed backing field. Both paths may be vetoed by propertyChanted and can be
 * blocked by range checks against sibling properties of the same tag name. A real change runs
 * SendEvents, UpdateValueTag, SaveManager, UpdateDependents and optionally SendToRedundant, in
 * that order; an unchanged value only clears isPending.
 */
using System;
using System.Globalization;
using System.Threading;
using Kernel.Helpers;
using Kernel.Security;
using ServiceCommonTypes.Tags;
using TagKey = ServiceCommonTypes.Tags.TagKey;

namespace Kernel.Tag
{
  public partial class TagProperty : ITagProperty, IComparable, IDisposable, ICloneable
  {
    /// <summary>
    /// Nothing happens while PermissionHandler reports read-only. eraseClientId clears fromViwerId
    /// once a change is stored, and sendToRedundant decides whether SendToRedundant runs.
    /// </summary>
    protected void SetValue(object value, bool eraseClientId = true, bool sendToRedundant = true)
    {
      if (PermissionHandler.IsReadOnly())
        return;
      // Locking the instance keeps the compare, store and notification sequence of one SetValue
      // call from interleaving with another call on the same property.
      lock (this)
      {
        // Same-type path: a boxed int replacing a boxed int comes here, while the string "7"
        // written to an integer property goes to the conversion path below.
        if (this.value != null && value != null && this.value.GetType() == value.GetType())
        {
          // The empty catch ends the call silently on any exception in this path, including
          // exceptions thrown by handlers or casts.
          try
          {
            if (ViewerTagManager.IsRunning)
            {
              if (this.tag is TagKey)
              {
                // While the viewer runs, a property with propIndex 114 is never written through
                // this path.
                if (this.propIndex != 0)
                {
                  if (this.propIndex == 114)
                    return;
                }
                else if (this.type == EnumTagType.Integer || this.type == EnumTagType.Float)
                {
                  // Range check for numeric properties at propIndex 0: siblings with the same name
                  // at indices 4, 9 and 10 are looked up, and the comparison runs only if all
                  // three exist.
                  var sourceName = ((TagKey) this.tag).Name;
                  var statusTag = ViewerTagManager.GetTagProperty(new TagKey(sourceName, 4), false);
                  if (statusTag != null)
                  {
                    var minTag = ViewerTagManager.GetTagProperty(new TagKey(sourceName, 9), false);
                    if (minTag != null)
                    {
                      var maxTag = ViewerTagManager.GetTagProperty(new TagKey(sourceName, 10), false);
                      if (maxTag != null)
                      {
                        if (this.type == EnumTagType.Integer)
                        {
                          // With index 9 holding 0 and index 10 holding 100, writing -5 sets the
                          // index 4 property to 65 and drops the write, and writing 150 sets it to
                          // 66 and drops the write. A property whose Index is 9 skips the lower
                          // check, and one whose Index is 10 skips the upper check.
                          if ((int) value < minTag.ValueInt)
                          {
                            if (this.Index != 9)
                            {
                              statusTag.Value = 65;
                              return;
                            }
                          }
                          else if ((int) value > maxTag.ValueInt && this.Index != 10)
                          {
                            statusTag.Value = 66;
                            return;
                          }
                        }
                        else if ((double) value < minTag.ValueReal)
                        {
                          if (this.Index != 9)
                          {
                            statusTag.Value = 65;
                            return;
                          }
                        }
                        else if ((double) value > maxTag.ValueReal && this.Index != 10)
                        {
                          statusTag.Value = 66;
                          return;
                        }
                      }
                    }
                  }
                }
              }
            }
            else
            {
              // The propertyChanted veto runs here only when the viewer is not running and
              // canChangeHandler allows it (a null canChangeHandler counts as allowed).
              var validate = canChangeHandler == null || canChangeHandler();
              if (validate && propertyChanted != null && !propertyChanted(this, this.propIndex, value))
                return;
            }
            // An equal value skips storage and every notification but still clears isPending.
            if (this.value.Equals(value))
            {
              isPending = false;
              return;
            }
            this.value = value;
            if (eraseClientId)
              fromViwerId = null;
            // ValueInt is read after the assignment, so with the viewer running and propIndex 121,
            // a new value of 0 suppresses only SendEvents; the remaining steps still run.
            var sendEvents = !(ViewerTagManager.IsRunning && this.propIndex == 121 && this.ValueInt == 0);
            if (sendEvents)
              this.SendEvents();
            this.UpdateValueTag();
            this.SaveManager(ConfigSuite.RuntimeConfiguration.Program.IsRuntime);
            this.UpdateDependents();
            if (sendToRedundant)
              this.SendToRedundant();
          }
          catch
          {
          }
          // Returning here keeps the same-type path from falling through into conversion.
          return;
        }
        // Reached when the stored value is null or the types differ. A null input is ignored, so
        // SetValue cannot clear a property.
        if (value == null)
          return;
        // valueRoundOff stays null for any type the switch does not cover, which ends the call at
        // the null check below.
        object valueRoundOff = null;
        try
        {
          switch (this.type)
          {
            case EnumTagType.Integer:
              valueRoundOff = ParserHelper.ConvertToInt(value.ToString());
              break;
            case EnumTagType.String:
              valueRoundOff = value.ToString();
              break;
            case EnumTagType.Float:
              var valueString = value.ToString();
              if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
              {
                if (valueString.Contains(","))
                  valueString = valueString.Replace(",", ".");
              }
              else if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
              {
                if (valueString.Contains("."))
                  valueString = valueString.Replace(".", ",");
              }
              valueRoundOff = Convert.ToDouble(valueString);
              break;
            case EnumTagType.Boolean:
              try
              {
                int parsed;
                // Integer text maps nonzero to true and "0" to false. Other text goes to
                // Convert.ToBoolean; if that throws, the inner catch repeats the same call, which
                // throws again into the outer catch and yields valBool.
                if (int.TryParse(value.ToString(), out parsed))
                  valueRoundOff = parsed != 0;
                else
                  valueRoundOff = Convert.ToBoolean(value);
              }
              catch (Exception)
              {
                valueRoundOff = Convert.ToBoolean(value);
              }
              break;
            case EnumTagType.DateTime:
              try
              {
                var result = default(DateTime);
                var dateFormat = ConfigSuite.ProjectSettings.ProjectSettingsHandler.DateFormat;
                var timeFormat = ConfigSuite.ProjectSettings.ProjectSettingsHandler.TimeFormat;
                // Exactly this text maps to default(DateTime). Otherwise the project format is
                // tried as given, then with MM, dd, or both reduced to single digits, then general
                // parsing. If all of these fail, valueRoundOff stays null and the call ends.
                if (value.ToString() == "01/01/01 00:00:00")
                  valueRoundOff = result;
                else if (DateTime.TryParseExact(value.ToString(), dateFormat + " " + timeFormat, Thread.CurrentThread.CurrentCulture, DateTimeStyles.None, out result))
                  valueRoundOff = result;
                else if (DateTime.TryParseExact(value.ToString(), dateFormat.Replace("MM", "M") + " " + timeFormat, Thread.CurrentThread.CurrentCulture, DateTimeStyles.None, out result))
                  valueRoundOff = result;
                else if (DateTime.TryParseExact(value.ToString(), dateFormat.Replace("dd", "d") + " " + timeFormat, Thread.CurrentThread.CurrentCulture, DateTimeStyles.None, out result))
                  valueRoundOff = result;
                else if (DateTime.TryParseExact(value.ToString(), dateFormat.Replace("MM", "M").Replace("dd", "d") + " " + timeFormat, Thread.CurrentThread.CurrentCulture, DateTimeStyles.None, out result))
                  valueRoundOff = result;
                else if (DateTime.TryParse(value.ToString(), out result))
                  valueRoundOff = result;
              }
              catch
              {
                valueRoundOff = Convert.ToDateTime(value);
              }
              break;
          }
        }
        catch (Exception ex)
        {
          // On conversion failure, the current typed backing field is used in place of the input.
          // That fallback still goes through the veto, equality and range steps below.
          switch (Type)
          {
            case EnumTagType.Integer:
              // An integer overflow is offered to propertyChanted as a double so the handler can
              // veto it. If the handler throws, the current integer is used instead.
              if (ex is OverflowException && propertyChanted != null)
              {
                try
                {
                  // An overflowing integer is never stored. A veto returns here, an accept leaves
                  // valueRoundOff null so the call ends at the null check, and a throwing handler
                  // yields valInt.
                  if (!propertyChanted(this, this.propIndex, Convert.ToDouble(value)))
                    return;
                }
                catch
                {
                  valueRoundOff = Convert.ToInt32(valInt);
                }
              }
              else
                valueRoundOff = Convert.ToInt32(valInt);
              break;
            case EnumTagType.String:
              valueRoundOff = valString;
              break;
            case EnumTagType.Float:
              valueRoundOff = Convert.ToDouble(valReal);
              break;
            case EnumTagType.Boolean:
              valueRoundOff = Convert.ToBoolean(valBool);
              break;
            case EnumTagType.DateTime:
              valueRoundOff = valDatetime;
              break;
          }
        }
        if (valueRoundOff == null)
          return;
        // Unlike the same-type path, converted values are always offered to propertyChanted, whether
        // or not the viewer is running.
        if (propertyChanted != null && !propertyChanted(this, this.propIndex, valueRoundOff))
          return;
        if (this.value != null && this.value.Equals(valueRoundOff))
        {
          isPending = false;
          return;
        }
        // This range check runs whether or not the viewer is running, with the same indices,
        // exemptions and status values as the same-type path.
        var tagKey = this.tag as TagKey;
        if (tagKey != null && (this.type == EnumTagType.Integer || this.type == EnumTagType.Float))
        {
          var name1 = tagKey.Name;
          var tagProperty4 = ViewerTagManager.GetTagProperty(new TagKey(name1, 4), false);
          if (tagProperty4 != null)
          {
            var tagProperty1 = ViewerTagManager.GetTagProperty(new TagKey(name1, 9), false);
            if (tagProperty1 != null)
            {
              var tagProperty2 = ViewerTagManager.GetTagProperty(new TagKey(name1, 10), false);
              if (tagProperty2 != null)
              {
                if (this.type == EnumTagType.Integer)
                {
                  if ((int) valueRoundOff < tagProperty1.ValueInt)
                  {
                    if (this.Index != 9)
                    {
                      tagProperty4.Value = 65;
                      return;
                    }
                  }
                  else if ((int) valueRoundOff > tagProperty2.ValueInt && this.Index != 10)
                  {
                    tagProperty4.Value = 66;
                    return;
                  }
                }
                else if ((double) valueRoundOff < tagProperty1.ValueReal)
                {
                  if (this.Index != 9)
                  {
                    tagProperty4.Value = 65;
                    return;
                  }
                }
                else if ((double) valueRoundOff > tagProperty2.ValueReal && this.Index != 10)
                {
                  tagProperty4.Value = 66;
                  return;
                }
              }
            }
          }
        }
        // Unlike the same-type path, SendEvents here is unconditional, and an exception from this
        // notification chain is not caught inside this method.
        this.value = valueRoundOff;
        if (eraseClientId)
          fromViwerId = null;
        this.SendEvents();
        this.UpdateValueTag();
        this.SaveManager(ConfigSuite.RuntimeConfiguration.Program.IsRuntime);
        this.UpdateDependents();
        if (sendToRedundant)
          this.SendToRedundant();
      }
    }
  }
}
