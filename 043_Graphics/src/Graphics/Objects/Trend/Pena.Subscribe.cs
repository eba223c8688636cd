/*
 * Connects a trend pen to its data tag and keeps that link current when screen tags change.
 * ResolveTag looks up the pen's Tag directly; if that fails, it goes through a screen tag of the
 * compiled object and registers this pen's screen-tag handlers there. Subscribe stores the engine
 * and activation flag, then either attaches the tag event and seeds a first point, or detaches and
 * clears the plotting state. OnScreenTagChanging detaches the tag event before a matching screen
 * tag changes. OnScreenTagChanged recomputes the initial range, raises OnDataSourceChanged around
 * reattaching the event, and adds a current point. These methods share the tagEvent, isActivated,
 * dataPoints and plotValue fields.
 */
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using WPFHelpers.Converters;

namespace Graphics.Objects.Trend
{
    /// <summary>
    /// Компонент для хранения настроек отображения данных и осуществления этого процесса.
    /// </summary>
    public partial class Pena : IPena, INotifyPropertyChanged, System.ComponentModel.INotifyPropertyChanging, System.ICloneable, System.IComparable, System.IDisposable, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// Get the current pen associated tag.
        /// </summary>
        /// <returns></returns>
        private Kernel.Tag.ITag ResolveTag(bool keepTag)
        {
            // Stays null unless one of the lookups below finds a tag, so a null return means
            // nothing resolved.
            Kernel.Tag.ITag foundTag = null;

            using (Kernel.Tag.TagEnumerator tagEnumerator = new Kernel.Tag.TagEnumerator(string.Concat("@", Tag), null))
            {
                // Starts true and is cleared only when the direct entry is invalid or there is no
                // compiled object; the screen-tag branch can set it true again.
                IsValidPena = true;
                if (tagEnumerator.MoveNext())
                {
                    if (tagEnumerator.Current.IsValid)
                    {
                        // The valid entry is fetched through a GeneralTagEnumerator built on the
                        // same "@"-prefixed tag string.
                        using (Kernel.Tag.GeneralTagEnumerator textTagEnumerator = new Kernel.Tag.GeneralTagEnumerator(string.Concat("@", Tag), null))
                        {
                            foundTag = textTagEnumerator.FindTag(tagEnumerator.Current) as Kernel.Tag.ITag;
                        }
                        IsValidPena = true;
                    }
                    else
                    {
                        IsValidPena = false;
                    }
                }

                // The screen-tag fallback runs when the direct enumerator yielded nothing, an
                // invalid entry, or a null lookup.
                if (foundTag == null)
                {
                    // For example, Tag "Scr1" becomes "#Scr1._Name", while "#Scr1._Name" is left
                    // as it is.
                    string screenTagName = Tag.EndsWith("._Name") ? Tag : string.Concat(Tag, "._Name");
                    if (screenTagName[0] != '#')
                    {
                        screenTagName = string.Concat("#", screenTagName);
                    }

                    if (this.CompiledObject == null)
                    {
                        IsValidPena = false;
                    }
                    else
                    {
                        // Registering here lets OnScreenTagChanging and OnScreenTagChanged react
                        // later to changes of the screen tag.
                        this.CompiledObject.RegisterOnScreenTagChanged(new ScreenTagChangedHandler(this.OnScreenTagChanged));
                        this.CompiledObject.RegisterOnScreenTagChanging(new ScreenTagChangingHandler(this.OnScreenTagChanging));
                        // The wrapper is looked up by the bare screen-tag name (no '#', no member
                        // path), while the value is read with the full "#<name>._Name" form.
                        Kernel.Tag.ScriptTagWrapper screenTagWrapper = this.CompiledObject.getScreenTag(screenTagName.Split('.')[0].Replace("#", ""));
                        string text = "";

                        // The value is read only if the screen tag exists; otherwise text stays
                        // empty.
                        if (screenTagWrapper != null)
                        {
                            text = Convert.ToString(this.CompiledObject.getScreenTagValue(screenTagName));
                        }

                        // With keepTag false and a non-empty screen value, Tag is overwritten, so
                        // later direct lookups use the resolved name.
                        if (!keepTag && text != "")
                        {
                            Tag = text;
                        }

                        using (Kernel.Tag.GeneralTagEnumerator generalTagEnumerator = new Kernel.Tag.GeneralTagEnumerator(string.Concat("@", text), null))
                        {
                            if (generalTagEnumerator.MoveNext())
                            {
                                KeyValuePair<Kernel.Tag.EnumTagStringErrors, string> code = generalTagEnumerator.Current.ErrorCode;

                                if (code.Key == Kernel.Tag.EnumTagStringErrors.NoError)
                                {
                                    foundTag = generalTagEnumerator.FindTag(generalTagEnumerator.Current) as Kernel.Tag.ITag;
                                    IsValidPena = true;
                                    isReady = true;
                                    // The title keeps only the second '/'-separated segment when a
                                    // slash is present, e.g. "Area/Pump1" gives "Pump1" and
                                    // "A/B/C" gives "B".
                                    Title = foundTag.Name.ValueString;
                                    if (Title.Contains("/"))
                                    {
                                        Title = foundTag.Name.ValueString.Split('/')[1];
                                    }
                                }
                                else if (code.Key == Kernel.Tag.EnumTagStringErrors.InvalidTag)
                                {
                                    // InvalidTag is logged as a warning; other error codes leave
                                    // foundTag null without a log entry.
                                    Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, ConfigSuite.Internationalization.StringTable.InvalidScreenTag);
                                }
                            }
                        }
                    }
                }
            }

            return foundTag;
        }

        /// <summary>
        /// Subscribes the specified targe.
        /// </summary>
        /// <param name="e">Pointer to an engine.</param>
        /// <param name="activate">if set to <c>true</c> [activate].</param>
        public void Subscribe(Kernel.Engine.IEngine e, bool activate)
        {
            // Both values are stored before the tag check, so they are kept even when the method
            // returns early.
            engine = e;
            isActivated = activate;

            ITagProperty tagProperty = getPenaTagProperty();

            // Without a tag property nothing is attached or cleared.
            if (tagProperty == null)
            {
                return;
            }

            if (activate)
            {
                string text = tagProperty.ValueString;
                // Float values go through ExponentialToDoubleConverter, with NumberOfDecimals as
                // the parameter, before being stored in TagValue.
                if (tagProperty.Type == Kernel.Tag.EnumTagType.Float)
                {
                    ExponentialToDoubleConverter converter = new ExponentialToDoubleConverter();
                    text = converter.Convert(text, tagProperty.GetType(), NumberOfDecimals, CultureInfo.CurrentCulture).ToString();
                }
                TagValue = text;

                AttachTagEvent(tagProperty, e);

                // With a plot present, the current real value is added at the current time as an
                // OLE Automation date; otherwise a point list is seeded with that value, but only
                // if no list exists yet.
                if (plotValue != null)
                {
                    plotValue.AddRealPoint(DateTime.Now.ToOADate(), tagProperty.ValueReal);
                    return;
                }

                if (dataPoints == null)
                {
                    dataPoints = new List<ITimedDataPoint>();
                    dataPoints.Add(new DatePoint() { Value = tagProperty.ValueReal, Timestamp = DateTime.Now });
                }
                return;
            }

            // Deactivation detaches the event with the same Subscribe(event, false, false) call
            // the screen handlers use, then clears the buffer and resets Initialized, Thickness2
            // and scaleMaximum.
            if (this.tagEvent != null)
            {
                tagProperty.Subscribe(this.tagEvent, false, false);
                this.tagEvent = null;
            }

            if (dataPoints != null)
            {
                dataPoints.Clear();
                dataPoints = null;
            }

            Initialized = false;
            Thickness2 = null;
            scaleMaximum = null;
        }

        /// <summary>
        /// Изменение тегов с экрана.
        /// </summary>
        private void OnScreenTagChanging(string screenTagName)
        {
            // Ignores changes to screen tags other than the one this pen's label names or is a member of.
            if (Label.Replace("#", "") != screenTagName && !Label.Replace("#", "").StartsWith(string.Concat(screenTagName, ".")))
            {
                return;
            }

            // No event is attached, so there is nothing to detach.
            if (tagEvent == null)
            {
                return;
            }

            var tag = getPenaTagProperty();
            if (tag != null)
            {
                tag.Subscribe(tagEvent, false, false);
                // The pen counts as inactive until OnScreenTagChanged reattaches the event.
                isActivated = false;
                tagEvent = null;
            }
        }

        /// <summary>
        /// Изменение тегов с экрана.
        /// </summary>
        private void OnScreenTagChanged(string screenTagName)
        {
            // Uses the same matching as OnScreenTagChanging: an exact name or a "name." prefix of
            // the Label with '#' removed.
            string text = Label.Replace("#", "");

            if (text != screenTagName)
            {
                if (!text.StartsWith(string.Concat(screenTagName, ".")))
                {
                    return;
                }
            }

            Kernel.Tag.ITagProperty penaTagProperty;
            // The range is recomputed only when tagValue differs from the screen tag name; any
            // attached event is detached first.
            if (!tagValue.Equals(screenTagName))
            {
                penaTagProperty = getPenaTagProperty();

                if (penaTagProperty != null)
                {
                    if (tagEvent != null)
                    {
                        penaTagProperty.Subscribe(tagEvent, false, false);
                        isActivated = false;
                        tagEvent = null;
                    }

                    if (penaTagProperty.Type == Kernel.Tag.EnumTagType.Boolean)
                    {
                        // A Boolean pen gets a fixed range from -0.2 to 1.2, which leaves a margin
                        // around 0 and 1.
                        InitialMin = -0.2;
                        InitialMax = 1.2;
                    }
                    else if (penaTagProperty.Type == Kernel.Tag.EnumTagType.Integer || penaTagProperty.Type == Kernel.Tag.EnumTagType.Float)
                    {
                        // Min and max are read from property indices 9 and 10 of CompiledTagName;
                        // a missing property or a value that does not parse as a double leaves
                        // that bound unchanged.
                        Kernel.Tag.ITagProperty minProperty = Kernel.Tag.ViewerTagManager.GetTagProperty(CompiledTagName, 9, false);
                        if (minProperty != null)
                        {
                            double result;
                            if (double.TryParse(minProperty.Value.ToString(), out result))
                            {
                                InitialMin = result;
                            }
                        }

                        Kernel.Tag.ITagProperty maxProperty = Kernel.Tag.ViewerTagManager.GetTagProperty(CompiledTagName, 10, false);
                        if (maxProperty != null)
                        {
                            double maxResult;
                            if (double.TryParse(maxProperty.Value.ToString(), out maxResult))
                            {
                                InitialMax = maxResult;
                            }
                        }
                    }
                }
            }

            // The same args object is raised twice: once with isStarting true before reattaching,
            // and once with it false afterwards.
            DataSourceChangedArgs e = new DataSourceChangedArgs() { graph = null, pen = this };
            e.isStarting = true;
            OnDataSourceChanged(e);

            penaTagProperty = getPenaTagProperty();
            // If no property resolves, the method returns after the starting notification and
            // never raises the closing one.
            if (penaTagProperty == null)
            {
                return;
            }

            AttachTagEvent(penaTagProperty, engine);

            // Unlike Subscribe, this creates an empty list without seeding a point.
            if (dataPoints == null)
            {
                dataPoints = new List<ITimedDataPoint>();
            }

            e.isStarting = false;
            OnDataSourceChanged(e);

            // An existing plot gets one point with the tag's current real value at the current
            // time.
            if (plotValue != null)
            {
                ScottPlotValue s = this.plotValue;
                DateTime curDate = DateTime.Now;
                s.AddRealPoint(curDate.ToOADate(), penaTagProperty.ValueReal);
            }
        }
    }
}
