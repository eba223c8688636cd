/*
 * Keeps the current project settings in shared static state and moves them to and from an XML file
 * via DataContractSerializer. initProjectSettings loads from a stream, newProjectSettings creates
 * and saves a fresh object, and CloseProjectSettings optionally saves before clearing it. Saves
 * set SameProcessSaving while writing, refresh the hash if it validates, and then raise the
 * redundancy and reload events. Helpers pick the next user and profile ids, hash strings to hex,
 * and split an XML element into Height and Width elements.
 */
using ConfigSuite.Configuration;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace ConfigSuite.ProjectSettings
{
  public abstract partial class ProjectSettingsHandler
  {
    /// <summary>
    /// Rewrites the first element named elementName in xml into two sibling elements,
    /// elementNameHeight holding its first child's value and elementNameWidth holding its last
    /// child's value. Returns true only when both values are non-empty; otherwise xml is left
    /// untouched.
    /// </summary>
    private static bool AddWidth(object elementName, ref string xml)
    {
      // Only an opening tag directly followed by " xmlns" matches, so an element without a
      // namespace declaration is not found.
      int elementStart = xml.IndexOf("<" + (string) elementName + " xmlns");
      if (elementStart < 0)
        return false;
      try
      {
        // startIndex points just past the first closing tag, so the parsed slice spans the whole
        // element.
        int startIndex = xml.IndexOf("</" + (string) elementName + ">") + ("</" + (string) elementName + ">").Length;
        if (startIndex < 0)
          return false;
        string textBefore = xml.Substring(0, elementStart);
        string textAfter = xml.Substring(startIndex);
        XElement element = XElement.Parse(xml.Substring(elementStart, startIndex - elementStart));
        string heightValue = "";
        string widthValue = "";
        // With a single child, first and last nodes are the same, so both values are equal; a
        // leading or trailing text node leaves that value empty and the method returns false.
        if (element.FirstNode is XElement firstChild)
          heightValue = firstChild.Value;
        if (element.LastNode is XElement lastChild)
          widthValue = lastChild.Value;
        if (!string.IsNullOrEmpty(heightValue))
        {
          if (!string.IsNullOrEmpty(widthValue))
          {
            string source = textBefore + "<" + (string) elementName + "Height>" + heightValue + "</" + (string) elementName + "Height><" + (string) elementName + "Width>" + widthValue + "</" + (string) elementName + "Width>" + textAfter;
            xml = source;
            return true;
          }
        }
        return false;
      }
      catch
      {
      }
      return false;
    }

    public static void initProjectSettings(string sProjectFile, Stream file)
    {
      try
      {
        // The stream passed in is closed after a successful read, so the caller must not reuse it;
        // if reading fails, CurrentProjectSetting keeps its previous value and ev is not raised.
        XmlDictionaryReader reader = XmlDictionaryReader.CreateTextReader(file, new XmlDictionaryReaderQuotas());
        CurrentProjectSetting = (ProjectSettings) new DataContractSerializer(typeof (ProjectSettings)).ReadObject(reader);
        reader.Close();
        reader = null;
        file.Close();
        file.Dispose();
        file = null;
        ProjectSettingsHandler.sProjectFile = sProjectFile;
        // The handler is copied to a local so a concurrent unsubscribe between the null check and
        // the call can't cause a null invocation.
        ProjectSettingsStartedHandler settingsStartedEvent = ev;
        if (settingsStartedEvent == null)
          return;
        settingsStartedEvent();
      }
      catch (Exception ex)
      {
      }
    }

    public static void newProjectSettings(string sProjectFile)
    {
      CurrentProjectSetting = new ProjectSettings();
      ProjectSettingsHandler.sProjectFile = sProjectFile;
      // ev is cleared before the save, so the reload callback from the previous project is not
      // raised for the new one.
      ev = null;
      // Resetting VersionError lets the save stamp the current minimum suite version into the new
      // settings.
      Configuration.Version.VersionError = false;
      ProjectSettingsHandler.saveProjectSettings();
    }

    public static void saveProjectSettings()
    {
      if (SaveProjectDisabled)
        return;
      ProjectSettingsHandler.saveProjectSettings(true);
    }

    public static void saveProjectSettings(bool reload)
    {
      try
      {
        // When the version check returns true the save is skipped entirely, so the file and
        // Changed stay as they were.
        if (Configuration.Version.Checklargerversion(ProjectSettingsHandler.PHISuiteVersion))
          return;
        // Marks a write in progress; the finally block clears it on every path, including early
        // returns and exceptions.
        ProjectSettingsHandler.SameProcessSaving = true;
        if (!Configuration.Version.VersionError)
          ProjectSettingsHandler.CurrentProjectSetting.SetMinimumPhiSuiteVersionForSaving(Configuration.Version.PhiSuiteVersion);
        // The hash is rebuilt only when it currently validates, so settings whose hash doesn't
        // match are saved with it unchanged.
        if (ProjectSettingsHandler.ValidateHashCode())
          ProjectSettingsHandler.RegenerateHashCode();
        // FileMode.Create truncates an existing file, replacing its whole contents.
        FileStream output = new FileStream(sProjectFile, FileMode.Create);
        XmlDictionaryWriter xmlDictionaryWriter = XmlDictionaryWriter.CreateTextWriter(output);
        new DataContractSerializer(typeof (ProjectSettings)).WriteObject((XmlWriter) xmlDictionaryWriter, ProjectSettingsHandler.CurrentProjectSetting);
        xmlDictionaryWriter.Close();
        xmlDictionaryWriter = null;
        output.Close();
        output.Dispose();
        ProjectSettingsHandler.CurrentProjectSetting.Changed = false;
        if (ProjectSettingsHandler.CurrentProjectSetting != null && ProjectSettingsHandler.CurrentProjectSetting.IsAppRedundant)
        {
          ProjectSettingsHandler.SendToRedundantHandler toRedundantEvent = ProjectSettingsHandler.sendToRedundant;
          if (toRedundantEvent != null)
            toRedundantEvent();
        }
        // ev is raised only when reload is true; sendToRedundant is raised regardless whenever the
        // project is app-redundant.
        if (!reload)
          return;
        if (ProjectSettingsHandler.ev != null)
          ProjectSettingsHandler.ev();
      }
      catch (Exception ex)
      {
      }
      finally
      {
        ProjectSettingsHandler.SameProcessSaving = false;
      }
    }

    internal static long GetNextUserId()
    {
      if (ProjectSettingsHandler.CurrentProjectSetting == null)
        return 0;
      // Returns one more than the highest Id, e.g. ids 3 and 7 give 8; with no users, or no
      // settings, it returns 0.
      if (ProjectSettingsHandler.CurrentProjectSetting.Users.Count > 0)
      {
        long num = 0;
        foreach (ConfigSuite.Security.User user in ProjectSettingsHandler.CurrentProjectSetting.Users)
        {
          if (user.Id > num)
            num = user.Id;
        }
        return num + 1L;
      }
      return 0;
    }

    internal static long GetNextUserProfileId()
    {
      if (ProjectSettingsHandler.CurrentProjectSetting == null)
        return 0;
      if (ProjectSettingsHandler.CurrentProjectSetting.UserProfiles.Count > 0)
      {
        // Starting at 0 means profiles whose ids are all zero or negative give 1.
        long num = 0;
        foreach (ConfigSuite.Security.Profile userProfile in ProjectSettingsHandler.CurrentProjectSetting.UserProfiles)
        {
          if (userProfile.Id > num)
            num = userProfile.Id;
        }
        return num + 1L;
      }
      return 0;
    }

    public static void CloseProjectSettings(bool saveProject)
    {
      // Clearing ev first means the save below never raises the reload callback.
      ProjectSettingsHandler.ev = null;
      if (ProjectSettingsHandler.CurrentProjectSetting == null)
        return;
      if (saveProject)
        ProjectSettingsHandler.saveProjectSettings();
      ProjectSettingsHandler.CurrentProjectSetting = null;
    }

    private static string GetMD5(object c, object o)
    {
      // Hashes the UTF-8 bytes of o with whichever algorithm c is and writes each byte as two
      // lowercase hex digits, so a 16-byte hash gives 32 characters.
      byte[] hash = ((HashAlgorithm) c).ComputeHash(Encoding.UTF8.GetBytes((string) o));
      StringBuilder stringBuilder = new StringBuilder();
      for (int index = 0; index < hash.Length; ++index)
        stringBuilder.Append(hash[index].ToString("x2"));
      return stringBuilder.ToString();
    }
  }
}
