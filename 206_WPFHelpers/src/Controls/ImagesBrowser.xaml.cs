namespace WPFHelpers.Controls
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using ConfigSuite;
    using Kernel;
    using Microsoft.Win32;
    using WPFHelpers.Controls.Images;
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using System.Windows;
    using WPFHelpers.Utils;
    using WPFHelpers.Dialogs;
    using ConfigSuite.Internationalization;
    using System.Windows.Input;
    using System.Threading;
    using WPFHelpers.MockHelper;
    using System.Threading.Tasks;
    using System.Linq;
    using ConfigSuite.ProjectSettings;
    using Kernel.Helpers;
    using System.Windows.Data;

    /// <summary>
    /// Logique d'interaction pour ImagesBrowser.xaml
    /// </summary>
    public partial class ImagesBrowser : Window, System.ComponentModel.INotifyPropertyChanged
    {
        public delegate void AddNewImageDelegate();

        public delegate void UpdateImagesHandler();

        /// <summary>
        /// Evènement levé lorsqu'une nouvelle image est ajoutée
        /// </summary>
        public static event AddNewImageDelegate AddNewImage;

        /// <summary>
        /// Dernier dossier dans lequel des images ont été choisies
        /// </summary>
        private static string mvarLastFolder;

        /// <summary>
        /// Liste d'extensions d'images acceptées
        /// </summary>
        private List<string> mlistExtensions;

        /// <summary>
        /// Liste des images
        /// </summary>
        private ObservableCollection<ImagesItem> mlistImages;

        /// <summary>
        /// Chemin du dossier d'images sélectionné dans le TreeView
        /// </summary>
        private string mvarFolderPath;

        /// <summary>
        /// Elément racine de l'arbre des dossiers d'images
        /// </summary>
        private System.Windows.Controls.TreeViewItem td1;

        /// <summary>
        /// Variable locale contenant le chemin des images sélectionnées (FileName)
        /// </summary>
        private string mvarFilePath;

        /// <summary>
        /// Variable locale contenant l'image survolée précédemment
        /// </summary>
        private ImagesItem mvarLastFilePath;

        private CancellationTokenSource mvarCancellationToken;

        /// <summary>
        /// Evènement lancé afin de mettre à jour la liste d'images de la vue référentiel d'images
        /// </summary>
        public static event UpdateImagesHandler UpdateImagesEvent;

        /// <summary>
        /// Enregistrement de l'abonnement à l'évènement UpdateItemsEvent lorsqu'aucun abonnement n'existe
        /// </summary>
        /// <param name="handler">Méthode appelée lors du déclenchement</param>
        public static void RegisterUpdateItemsEvent(UpdateImagesHandler handler)
        {
            // Subscribes only when the event has no handler at all, so after the first
            // registration any later handler passed here is silently ignored.
            if (UpdateImagesEvent == null)
            {
                UpdateImagesEvent += handler;
            }
        }

        /// <summary>
        /// Désenregistrement des abonnements à l'évènement UpdateItemsEvent
        /// </summary>
        /// <param name="handler">Méthode appelée lors du déclenchement</param>
        public static void UnregisterUpdateItemsEvent(UpdateImagesHandler handler)
        {
            if (UpdateImagesEvent != null)
            {
                // The invocation list is a snapshot array, so removing entries from the event
                // inside this loop does not disturb the iteration.
                var delList = UpdateImagesEvent.GetInvocationList();
                for (int i = 0; i < delList.Length; i++)
                {
                    // Matching is by method only, not by target, so every subscribed delegate that
                    // points at the same method is removed, whatever instance it was bound to.
                    if (delList[i].Method == handler.Method)
                    {
                        UpdateImagesEvent -= (UpdateImagesHandler)delList[i];
                    }
                }
            }
        }

        /// <summary>
        /// Méthode indiquant si l'évènement a déjà un abonnement pour la méthode prospective
        /// </summary>
        /// <param name="prospectiveHandler">Méthode prospective</param>
        /// <returns>Un booléen indiquant si un abonnement existe déjà</returns>
        public static bool IsUpdateItemsEventRegistered(UpdateImagesHandler prospectiveHandler)
        {
            if (UpdateImagesEvent != null)
            {
                var subscribers = UpdateImagesEvent.GetInvocationList();
                for (int i = 0; i < subscribers.Length; i++)
                {
                    // Only method names are compared, so a handler with the same name on a
                    // different type or instance counts as already registered.
                    if (((UpdateImagesHandler)subscribers[i]).Method.Name == prospectiveHandler.Method.Name)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Constructeur de la fenêtre Images Browser
        /// </summary>
        /// <param name="imagePath">Chemin de l'image par défaut</param>
        public ImagesBrowser(string imagePath, bool acceptsGif = true)
        {
            string folder;

            // InitializeComponent
            this.InitializeComponent();

            // Liste d'extensions d'images acceptées
            this.mlistExtensions = new List<string>() { ".png", ".jpg", ".jpeg", ".bmp", ".ico", ".tif", ".jpe", ".jfif", ".tiff" };

            // Liste des images
            this.mlistImages = new ObservableCollection<ImagesItem>();

            // FilePath
            this.mvarFilePath = "";

            if (acceptsGif == true)
            {
                this.mlistExtensions.Add(".gif");
            }

            // Event Handlers
            this.Closed += new System.EventHandler(this.OnClosed);

            this.lbxImages.ItemsSource = this.mlistImages;

            ConfigurationHelper.SetWindowImage(this, "Suite");

            // Construction de l'arbre des dossiers d'images
            this.ConstructImageTree();

            this.PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.LbxImages_KeyDown);

            // Here Windows Title is set.
            ConfigurationHelper.SetWindowImage(this, "Suite");

            // Spécification du chemin par défaut
            if (string.IsNullOrEmpty(imagePath))
            {
                this.BrowseImages(Kernel.Helpers.Paths.ImagesPath);

                // Sélection du premier item de la liste
                if (this.td1 != null)
                {
                    TreeViewHelper.SelectItem(this.tvItems, this.td1);
                    this.tvItems.Focus();
                }
            }
            else if (this.td1 != null)
            {
                // This default placeholder image maps to the images root itself. GetDirectoryName
                // below then yields the folder that contains the images root.
                if (imagePath == "/Objects/Properties/BrushControl/DefaultImages/NoImageSelected-en_US.png")
                {
                    folder = Kernel.Helpers.Paths.ImagesPath;
                }
                else
                {
                    folder = System.IO.Path.Combine(Kernel.Helpers.Paths.ImagesPath, imagePath);
                }

                // Drops the file name to keep its folder. For example, ImagesPath "C:\P\Images"
                // and imagePath "Icons\a.png" give "C:\P\Images\Icons".
                folder = System.IO.Path.GetDirectoryName(folder);
                this.mvarFolderPath = folder;

                // Sélection du dossier de l'image sans relancer la recherche
                this.td1.Selected -= new RoutedEventHandler(this.TvItems_Selected);
                // The search starts from ProjectPath because tree paths are rebuilt by joining
                // node tags onto it, and the root node's tag is "Images".
                if (this.FindTreeViewItem(this.td1, Kernel.Helpers.Paths.ProjectPath, folder))
                {
                    // Création de la liste d'images
                    this.BrowseImages(folder, System.IO.Path.GetFileName(imagePath));
                }
                else
                {
                    this.td1.Selected += new RoutedEventHandler(this.TvItems_Selected);
                }
            }

            // The filter works on the default view of the collection, which is the same view that
            // lbxImages shows.
            var collectionView = CollectionViewSource.GetDefaultView(this.mlistImages);
            new Filtering.TextSearchFilter(collectionView, this.tbFilter);
        }

        /// <summary>
        /// Ajout d'un abonnement sur la propriétée PropertyChanged
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Chemin du fichier sélectionné
        /// </summary>
        public string FilePath
        {
            get
            {
                return this.mvarFilePath;
            }

            set
            {
                this.mvarFilePath = value;
                this.SetChanged("FilePath");
            }
        }

        /// <summary>
        /// Recherche et sélection de l'élément de l'arbre correspondant au dossier demandé
        /// </summary>
        /// <param name="item">Elément de l'arbre en cours de traitement</param>
        /// <param name="path">Chemin du dossier parent de l'élément</param>
        /// <param name="folder">Dossier recherché</param>
        /// <returns>Un booléen indiquant si le dossier a été trouvé</returns>
        private bool FindTreeViewItem(System.Windows.Controls.TreeViewItem item, string path, string folder)
        {
            if (item == null || item.Tag == null)
            {
                return false;
            }

            path = System.IO.Path.Combine(path, item.Tag.ToString());
            // This is a plain string comparison, so a difference in case or a trailing separator
            // between the two paths means no match.
            if (path == folder)
            {
                TreeViewHelper.SelectItem(this.tvItems, item);
                return true;
            }

            // Appel récursif sur les sous-dossiers
            foreach (System.Windows.Controls.TreeViewItem child in item.Items)
            {
                if (this.FindTreeViewItem(child, path, folder))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Méthode déclenchée par le bouton d'ajout lorsque l'on ajoute une nouvelle image
        /// </summary>
        /// <param name="sender">Contrôle appelant la méthode</param>
        /// <param name="e">Arguments de la méthode</param>
        private void Add_Image_Once(object sender, System.Windows.RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg;
            bool? result;
            bool reopenDialog;
            string[] files;

            // Pas d'ajout dans le dossier des images système
            if (this.mvarFolderPath == Kernel.Helpers.Paths.SystemImagesPath)
            {
                return;
            }

            dlg = new Microsoft.Win32.OpenFileDialog();

            // Afin de sélectionner plusieurs images
            dlg.Multiselect = true;

            // Chemin de base
            dlg.InitialDirectory = Kernel.Helpers.Paths.ProjectPath;

            // Extensions autorisées
            if (this.mlistExtensions.Contains(".gif"))
            {
                dlg.Filter = StringTable.ImageFilter;
                // FilterIndex is 1-based and picks an entry of the filter string. 8 and 7 must
                // stay in line with the order of entries in ImageFilter and ImageFilter_NoGif.
                dlg.FilterIndex = 8;
            }
            else
            {
                dlg.Filter = StringTable.ImageFilter_NoGif;
                dlg.FilterIndex = 7;
            }

            //To open last folder
            if (Directory.Exists(mvarLastFolder))
            {
                dlg.InitialDirectory = mvarLastFolder;
            }
            else
            {
                // Chemin de base
                dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }

            // If ShowDialog throws, the exception is swallowed and result stays null, which is
            // handled as a cancel.
            result = null;
            try
            {
                // Ouverture de la boite de dialogue
                result = dlg.ShowDialog();
            }
            catch
            {
            }

            if (!result.HasValue || result.Value == false)
            {
                return;
            }

            reopenDialog = false;

            // Images sélectionnées
            files = dlg.FileNames;
            for (int i = 0; i < files.Length; i++)
            {
                string f = files[i];

                // Names longer than 120 characters are refused. Yes skips this file and reopens
                // the dialog after the loop; No abandons the rest of the batch.
                if (Kernel.Helpers.Paths.GetNameFromPath(f).Length > 120)
                {
                    var resultTitleLong = WPFHelpers.Dialogs.CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, ConfigSuite.Internationalization.StringTable.ImageFilenameError + "\n" + ConfigSuite.Internationalization.StringTable.ImageFilenameChooseAnother, ConfigSuite.Internationalization.StringTable.ImageFilenameErrorTitle, System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning);
                    if (resultTitleLong != System.Windows.MessageBoxResult.Yes)
                    {
                        return;
                    }

                    reopenDialog = true;
                    continue;
                }

                if (this.IsValidExtension(f) == false)
                {
                    WPFHelpers.Dialogs.CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.ImageExtInvalid, ConfigSuite.Internationalization.StringTable.Warning, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    reopenDialog = true;
                    continue;
                }

                if (string.IsNullOrEmpty(this.mvarFolderPath))
                {
                    this.mvarFolderPath = Kernel.Helpers.Paths.ImagesPath;
                }

                // The separator is required because newPath below is built by plain concatenation.
                if (!this.mvarFolderPath.EndsWith("\\"))
                {
                    this.mvarFolderPath += "\\";
                }

                // This remembers the source folder so that the next dialog opens there.
                mvarLastFolder = Kernel.Helpers.Paths.GetFolderFromPath(f);

                ImagesItem p = new ImagesItem(f);
                bool canCopy = true;
                string newPath = this.mvarFolderPath + p.Title;

                // Une image du même nom existe déjà dans le dossier
                if (System.IO.File.Exists(newPath) && p.Path.ToUpper() != newPath.ToUpper())
                {
                    string msg = string.Format(ConfigSuite.Internationalization.StringTable.InsertImage_ConfirmReplace, p.Title);
                    if (WPFHelpers.Dialogs.CustomMessageBox.Show(this, msg, ConfigSuite.Internationalization.StringTable.Warning, MessageBoxButton.YesNo) == MessageBoxResult.No)
                    {
                        continue;
                    }

                    // The ReadOnly flag is cleared first so that the Delete below can succeed on a
                    // read-only file.
                    System.IO.FileAttributes t = System.IO.File.GetAttributes(newPath);
                    if (t.ToString().Contains(System.IO.FileAttributes.ReadOnly.ToString()))
                    {
                        System.IO.File.SetAttributes(newPath, System.IO.FileAttributes.Normal);
                    }

                    try
                    {
                        System.IO.File.Delete(newPath);
                    }
                    catch (System.Exception)
                    {
                        // When the old file cannot be deleted, the window is closed but the loop
                        // goes on. canCopy set to false makes this file be skipped below.
                        MockHelper.Mock.notification.Show(Mock.MainWindow, StringTable.ImagesView_ImageInUse);
                        canCopy = false;
                        this.Close();
                    }

                    // The old entry is removed from the list so that the new copy is not shown
                    // twice under the same title.
                    if (canCopy)
                    {
                        int j = -1;
                        if (this.mlistImages != null)
                        {
                            foreach (ImagesItem i0 in this.mlistImages)
                            {
                                if (i0.Title == p.Title)
                                {
                                    j = this.mlistImages.IndexOf(i0);
                                    break;
                                }
                            }
                        }

                        if (j > -1)
                        {
                            this.mlistImages.RemoveAt(j);
                        }
                    }
                }

                // A file refused here because of its own error reopens the dialog. A file skipped
                // because of a failed delete does not reopen it.
                if (!canCopy || !string.IsNullOrEmpty(p.Error))
                {
                    if (!string.IsNullOrEmpty(p.Error))
                    {
                        WPFHelpers.Dialogs.CustomMessageBox.Show(p.Error, ConfigSuite.Internationalization.StringTable.Warning, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                        reopenDialog = true;
                    }

                    continue;
                }

                // When the source already is the target file, nothing is copied and the file is
                // only added to the list.
                if (p.Path.ToUpper() != newPath.ToUpper())
                {
                    try
                    {
                        // File.Copy does not overwrite, which is why the existing target is
                        // deleted first.
                        System.IO.File.Copy(f, newPath);
                    }
                    catch
                    {
                        Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.CriticalError, e.ToString());
                        return;
                    }
                }

                // Ajout du nouvel enregistrement
                p = new ImagesItem(newPath);
                // The comparer is needed because p is a fresh instance, so reference equality
                // would never find an existing entry.
                if (this.mlistImages == null || this.mlistImages.Contains(p, new ImagesItemComparer()))
                {
                    continue;
                }

                this.mlistImages.Add(p);

                // Sélection de l'image insérée
                this.lbxImages.SelectedIndex = this.mlistImages.IndexOf(p);

                // Sorting ascending with column "Title"
                ((ICollectionView)this.lbxImages.Items).SortDescriptions.Clear();
                ((ICollectionView)this.lbxImages.Items).SortDescriptions.Add(new SortDescription("Title", ListSortDirection.Ascending));

                if (AddNewImage != null)
                {
                    AddNewImage();
                }
            }

            // Nouvelle sélection si certains fichiers ont été refusés
            if (reopenDialog)
            {
                // Rejected files reopen the dialog through recursion, so each round of refusals
                // adds one call level.
                this.Add_Image_Once(sender, e);
            }
        }

        /// <summary>
        /// Méthode déclenchée lorsqu'une touche est enfoncée
        /// </summary>
        /// <param name="sender">Contrôle appelant la méthode</param>
        /// <param name="e">Arguments de la méthode</param>
        private void LbxImages_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            Key k = e.Key;
            string sTest;

            // Enter is checked before the filter test, so Enter validates the selection even while
            // the filter box has focus.
            if (e.Key == Key.Enter && this.lbxImages.SelectedItem != null)
            {
                e.Handled = true;
                this.OnLbxValidated();
            }

            // While typing in the filter box, key presses must not make the selection jump.
            if (this.tbFilter.IsFocused == true)
            {
                return;
            }

            if (e.Key >= Key.A && e.Key <= Key.Z)
            {
                // For keys A to Z, ToString gives the single capital letter, which is compared
                // against the upper-cased title.
                sTest = k.ToString();
            }
            else if ((e.Key >= Key.D0 && e.Key <= Key.D9) ||
                (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
            {
                // Digit keys print as "D1" or "NumPad1", so they are first mapped to the digit
                // itself.
                sTest = this.KeyToString(k.ToString());
            }
            else
            {
                return;
            }

            // This picks the first match in collection order, which can differ from the sorted or
            // filtered order on screen.
            foreach (ImagesItem i in this.mlistImages)
            {
                if (!i.Title.ToUpper().StartsWith(sTest))
                {
                    continue;
                }

                this.lbxImages.SelectedItem = i;
                this.lbxImages.ScrollIntoView(i);
                this.lbxImages.Focus();
                break;
            }
        }

        /// <summary>
        /// Méthode enregistrant le path de l'image sélectionnée puis refermant la fenêtre
        /// </summary>
        private void OnLbxValidated()
        {
            // With nothing selected, FilePath keeps its previous value and DialogResult depends on
            // that value.
            if (this.lbxImages.SelectedIndex >= 0)
            {
                if (!string.IsNullOrEmpty(this.mvarFolderPath) && !this.mvarFolderPath.EndsWith("\\"))
                {
                    this.mvarFolderPath += "\\";
                }

                string sPath = this.mvarFolderPath + ((ImagesItem)this.lbxImages.SelectedItem).Title;

                // This strips the images root so the caller gets a relative path. For example,
                // "C:\P\Images\Icons\a.png" becomes "\Icons\a.png".
                sPath = sPath.Replace(Kernel.Helpers.Paths.ImagesPath, "");
                this.FilePath = sPath;
            }

            // Valeur pour retour à la fenêtre parente
            this.DialogResult = !string.IsNullOrEmpty(this.FilePath);

            // Notification de mise à jour du référentiel
            if (UpdateImagesEvent != null)
            {
                // Subscribers are notified on every validation, even when no image was chosen.
                UpdateImagesEvent();
            }

            this.PreviewKeyDown -= new System.Windows.Input.KeyEventHandler(this.LbxImages_KeyDown);

            this.Close();
        }

        /// <summary>
        /// Methode déclenchée par le bouton de validation et appelant OnLbxValidated()
        /// </summary>
        /// <param name="sender">Contrôle appelant la méthode</param>
        /// <param name="e">Arguments de la méthode</param>
        private void ValidateClick(object sender, System.Windows.RoutedEventArgs e)
        {
            this.OnLbxValidated();
        }

        /// <summary>
        /// Methode déclenchée par le double-click de la souris sur la listbox et appelant OnLbxValidated()
        /// </summary>
        /// <param name="sender">Contrôle appelant la méthode</param>
        /// <param name="e">Arguments de la méthode</param>
        private void LbxImages_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.OnLbxValidated();
        }

        /// <summary>
        /// Récupère le string correspondant à la touche enfoncée
        /// </summary>
        /// <param name="key">Valeur sous forme de string de la touche enfoncée</param>
        /// <returns>Un string de la valeur associée à la touche</returns>
        public string KeyToString(string key)
        {
            switch (key)
            {
                case "NumPad1":
                case "D1":
                    return "1";
                case "NumPad2":
                case "D2":
                    return "2";
                case "NumPad3":
                case "D3":
                    return "3";
                case "NumPad4":
                case "D4":
                    return "4";
                case "NumPad5":
                case "D5":
                    return "5";
                case "NumPad6":
                case "D6":
                    return "6";
                case "NumPad7":
                case "D7":
                    return "7";
                case "NumPad8":
                case "D8":
                    return "8";
                case "NumPad9":
                case "D9":
                    return "9";
                case "NumPad0":
                case "D0":
                    return "0";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Notification des modification d'une référence (flux sortant)
        /// </summary>
        protected void SetChanged(string sProp)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(sProp));
            }

            return;
        }

        /// <summary>
        /// Fonction d'extraction des images à partir du dossier spécifié en paramètre
        /// </summary>
        /// <param name="path">Chemin contenant les images</param>
        /// <param name="sel">ImageName of the preselected image</param>
        private void BrowseImages(string path, string sel = null)
        {
            string[] parameters = new string[2];
            parameters[0] = path;
            parameters[1] = sel;
            // The task is discarded on purpose (fire and forget). Results reach the UI through the
            // dispatcher inside BrowseImagesThread.
            _ = this.BrowseImagesAsync(parameters);
        }

        /// <summary>
        /// Lance la lecture du dossier d'images en tâche de fond, en annulant la lecture précédente
        /// </summary>
        /// <param name="parameters">array of path to the image directory and the selected image name</param>
        private async Task BrowseImagesAsync(object parameters)
        {
            // Cancel the previous search if it exists
            if (this.mvarCancellationToken != null)
            {
                // Cancelling the earlier listing keeps a slow, stale folder read from overwriting
                // the list of the folder selected later.
                this.mvarCancellationToken.Cancel();
            }

            this.mvarCancellationToken = new CancellationTokenSource();
            CancellationToken token = this.mvarCancellationToken.Token;

            // Passing the token to Task.Run as well means a listing cancelled before it starts
            // never runs at all.
            await Task.Run(() => this.BrowseImagesThread(token, parameters), token);
        }

        /// <summary>
        /// Thread function to read the image directory and add entries in the mlistImages ObservableCollection
        /// </summary>
        /// <param name="token">Jeton d'annulation de la recherche</param>
        /// <param name="parameters">array of path to the image directory and the selected image name</param>
        private void BrowseImagesThread(CancellationToken token, object parameters)
        {
            string[] pathAndSel = parameters as string[];
            string path;

            // Anything other than the two-item array built by BrowseImages is ignored.
            if (pathAndSel == null || pathAndSel.Length != 2)
            {
                return;
            }

            if (pathAndSel[0] == null)
            {
                path = Kernel.Helpers.Paths.ImagesPath;
            }
            else
            {
                path = pathAndSel[0];
            }

            string selectedImageName = pathAndSel[1];

            // Get the files
            string[] files = Directory.GetFiles(path);

            // The collection is bound to the ListBox, so it may only be changed on the dispatcher
            // thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                bool found;

                // The token is checked again here because a newer browse may have started between
                // queueing and running this work.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                this.mlistImages.Clear();

                if (!string.IsNullOrEmpty(selectedImageName) && this.td1 != null)
                {
                    // Reattaches the handler that the constructor detached for the preselection
                    // case.
                    this.td1.Selected += new RoutedEventHandler(this.TvItems_Selected);
                }

                found = false;
                for (int i = 0; i < files.Length; i++)
                {
                    if (!this.IsValidExtension(files[i]))
                    {
                        continue;
                    }

                    // mlistImages becomes null once the window is closed, so pending work stops
                    // here.
                    if (token.IsCancellationRequested || this.mlistImages == null)
                    {
                        return;
                    }

                    ImagesItem p = new ImagesItem(files[i]);
                    this.mlistImages.Add(p);

                    // Rafraîchissement de l'affichage
                    if (i > 0 && i % 50 == 0)
                    {
                        WPFHelper.DoEvents();
                    }

                    // we must select the matching item to be selected
                    if (found || selectedImageName == null)
                    {
                        continue;
                    }

                    if (System.IO.Path.GetFileName(files[i]) == selectedImageName)
                    {
                        this.lbxImages.SelectedItem = p;
                        this.lbxImages.ScrollIntoView(p);
                        this.lbxImages.Focus();
                        found = true;
                    }
                }
            }));
        }

        /// <summary>
        /// Evènement déclenché lorsque la fenêtre de ImagesBrowser est refermée
        /// </summary>
        /// <param name="sender">Contrôle appelant la méthode</param>
        /// <param name="e">Arguments de la méthode</param>
        private void OnClosed(object sender, System.EventArgs e)
        {
            if (this.mvarCancellationToken != null)
            {
                this.mvarCancellationToken.Cancel();
            }

            // Libération ressources
            while (this.mlistImages.Count > 0 && this.mlistImages[0] != null)
            {
                this.mlistImages[0].Dispose();
                this.mlistImages.RemoveAt(0);
            }

            if (this.td1 != null)
            {
                // Detaching the handler before clearing the tree keeps the clearing from starting
                // new listings.
                this.td1.Selected -= new RoutedEventHandler(this.TvItems_Selected);
                this.td1.Items.Clear();
                this.td1 = null;
            }

            // A null list is the signal, checked by dispatcher work still queued, that the window
            // is closed.
            this.mlistImages = null;
        }

        /// <summary>
        /// Construction de l'arbre des dossiers d'images
        /// </summary>
        private void ConstructImageTree()
        {
            string path;
            string[] array;

            // Objet représentant le chemin des images
            this.td1 = new System.Windows.Controls.TreeViewItem();

            // Enregistrement de l'ItemTag
            this.td1.Tag = "Images";
            this.td1.Header = this.WPF_CreateImage("Images", true);
            this.td1.Selected += new RoutedEventHandler(this.TvItems_Selected);

            this.td1.IsExpanded = true; // so we can see the first level of folders
            tvItems.Items.Add(td1);

            // Chemin du dossier contenant les images
            path = Kernel.Helpers.Paths.ImagesPath;
            if (Directory.Exists(path))
            {
                // Liste contenant les dossiers d'images
                array = System.IO.Directory.GetDirectories(path);

                // Ajout de l'ensemble des dossiers et des sous-dossiers
                for (int i = 0; i < array.Length; i++)
                {
                    this.BuildImageTree(this.td1, array[i]);
                }
            }
        }

        /// <summary>
        /// Recursive de constuction de l'arbre des dossiers d'images
        /// </summary>
        /// <param name="ti">TreeViewItem précédent</param>
        /// <param name="path">Chemin des images en cours de traitement</param>
        private void BuildImageTree(System.Windows.Controls.TreeViewItem ti, string path)
        {
            string dir;
            string[] array;
            bool isSystem;

            // Code couleur pour les images système
            isSystem = path == Kernel.Helpers.Paths.SystemImagesPath ? true : false;

            // Objet représentant le chemin des images
            System.Windows.Controls.TreeViewItem td = new System.Windows.Controls.TreeViewItem();

            // Enregistrement de l'ItemTag
            dir = System.IO.Path.GetFileName(path);
            // Only the folder name is stored in the tag, so each full path is rebuilt from the
            // chain of ancestor tags.
            td.Tag = dir;
            td.Header = this.WPF_CreateImage(dir, isSystem);
            td.DisplayMemberPath = path;

            // Chemin du dossier contenant les images
            array = System.IO.Directory.GetDirectories(path + "\\");

            // Boucle (variable de travail)
            for (int i = 0; i < array.Length; i++)
            {
                // Appel récursif
                this.BuildImageTree(td, array[i]);
            }

            // The system images folder is always inserted first among its siblings, whatever order
            // the other folders come in.
            if (isSystem)
            {
                // Plus haut dans l'arborescence
                ti.Items.Insert(0, td);
            }
            else
            {
                ti.Items.Add(td);
            }
        }

        /// <summary>
        /// Fonction de création d'images
        /// </summary>
        /// <param name="fichier">Nom de l'image à insérer</param>
        /// <param name="system">Booléen indiquant si image dossier simple ou dossier système</param>
        /// <returns>StackPanel comportant une image et un texte</returns>
        private StackPanel WPF_CreateImage(string fichier, bool system)
        {
            // Conteneur d'éléments
            StackPanel stack = new StackPanel();
            stack.Orientation = System.Windows.Controls.Orientation.Horizontal;

            // Image
            System.Windows.Controls.Image img = new System.Windows.Controls.Image();

            // Chemin du fichier en cours de traitement
            System.Windows.Media.Imaging.BitmapImage logo = new System.Windows.Media.Imaging.BitmapImage();
            logo.BeginInit();
            string picture = system ? "SystemImages.ico" : "ImagesFolder.png";
            logo.UriSource = Res.GetBmpPackedImageUri("/Icons/" + picture, "Suite");
            logo.EndInit();

            // Définition des propriétés de l'image
            img.Stretch = System.Windows.Media.Stretch.Uniform;
            img.Width = 14;
            img.Height = 14;
            img.Source = logo;

            // Ajout pointeur sur le fichier à traiter
            System.Windows.Controls.Label lbl = new System.Windows.Controls.Label();
            lbl.Content = fichier;
            stack.Children.Add(img);
            stack.Children.Add(lbl);

            return stack;
        }

        /// <summary>
        /// Méthode déclenchée lorsque l'on sélectionne un item du TreeView
        /// </summary>
        /// <param name="sender">SENDER.</param>
        /// <param name="e">Event properties : contains the selected item</param>
        private void TvItems_Selected(object sender, RoutedEventArgs e)
        {
            TreeViewItem tItem;
            TreeViewItem item;
            string relativePath;
            string rootPath;

            // Convert event.Source to a TreeViewItem
            tItem = e.Source as TreeViewItem;

            if (tItem == null || tItem.Tag == null)
            {
                return;
            }

            // Construction du chemin à partir des Tag des TreeViewItem parents
            relativePath = tItem.Tag.ToString();
            item = tItem.Parent as TreeViewItem;
            while (item != null && item.Tag != null)
            {
                // Builds the path from the leaf upwards. For example, tags Images, Icons and Small
                // give "Images\Icons\Small".
                string parentPath = item.Tag.ToString() + "\\";
                item = item.Parent as TreeViewItem;
                relativePath = relativePath.Insert(0, parentPath);
            }

            rootPath = Kernel.Helpers.Paths.ProjectPath;
            if (!rootPath.EndsWith("\\"))
            {
                rootPath += "\\";
            }

            this.mvarFolderPath = rootPath + relativePath;

            if (Directory.Exists(this.mvarFolderPath))
            {
                this.BrowseImages(this.mvarFolderPath);
            }

            // Pas d'ajout d'images dans le dossier des images système
            if (this.mvarFolderPath == Kernel.Helpers.Paths.SystemImagesPath)
            {
                this.btnNewImage.Visibility = Visibility.Collapsed;
            }
            else
            {
                this.btnNewImage.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Lance l'animation de l'image survolée
        /// </summary>
        /// <param name="sender">Contrôle appelant la méthode</param>
        /// <param name="e">Arguments de la méthode</param>
        private void Grid_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Gère les animations
            if (this.mvarLastFilePath != null)
            {
                if (this.mvarLastFilePath.IsGif == true)
                {
                    // Hovering the same GIF again returns early so that its animation is not
                    // restarted.
                    if (this.mvarLastFilePath.Equals(((System.Windows.Controls.Grid)sender).DataContext) == false)
                    {
                        // Supprime l'animation de l'état précédent.
                        this.mvarLastFilePath.RepeatBehaviorGif = new System.Windows.Media.Animation.RepeatBehavior(new System.TimeSpan(0));
                    }
                    else
                    {
                        return;
                    }
                }
            }

            // Vérification de l'état URI
            if (sender != null && sender is System.Windows.Controls.Grid)
            {
                // Accès au flux DataContext
                if (((ImagesItem)((System.Windows.Controls.Grid)sender).DataContext) != null)
                {
                    // Vérifie que le path n'est pas vide
                    if (!string.IsNullOrEmpty(((ImagesItem)((System.Windows.Controls.Grid)sender).DataContext).Path))
                    {
                        // Gère les animations
                        if (System.IO.File.Exists(((ImagesItem)((System.Windows.Controls.Grid)sender).DataContext).Path))
                        {
                            if (((ImagesItem)((System.Windows.Controls.Grid)sender).DataContext).IsGif == true)
                            {
                                ((ImagesItem)((System.Windows.Controls.Grid)sender).DataContext).SourceImageGif = new Uri(((ImagesItem)((System.Windows.Controls.Grid)sender).DataContext).Path);

                                // Définition du répétition de l'animation à l'infini
                                ((ImagesItem)((System.Windows.Controls.Grid)sender).DataContext).RepeatBehaviorGif = System.Windows.Media.Animation.RepeatBehavior.Forever;
                            }
                        }
                    }
                }
            }

            // Accès au flux DataContext
            this.mvarLastFilePath = ((ImagesItem)((System.Windows.Controls.Grid)sender).DataContext);
        }

        /// <summary>
        /// Pour relancer les animations, on supprime le répétiteur durant l'inactivité
        /// </summary>
        /// <param name="sender">Contrôle appelant la méthode</param>
        /// <param name="e">Arguments de la méthode</param>
        private void LbxImages_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (this.mvarLastFilePath != null)
            {
                if (this.mvarLastFilePath.IsGif == true)
                {
                    // Supprime l'animation de l'état précédent.
                    this.mvarLastFilePath.RepeatBehaviorGif = new System.Windows.Media.Animation.RepeatBehavior(new System.TimeSpan(0));
                }
            }

            this.mvarLastFilePath = null;
        }

        /// <summary>
        /// Contrôle de la validité de l'extension vis-à-vis de la liste contenue dans mlistExtensions
        /// </summary>
        /// <param name="file">Nom du fichier à contrôler</param>
        /// <returns>Booléen indiquant si l'extension est valide</returns>
        public bool IsValidExtension(string file)
        {
            // Extensions are compared as case-insensitive suffixes, so "photo.PNG" is accepted and
            // ".jpe" does not match "a.jpeg".
            string sOut = file.ToUpper().Clone() as string;

            for (int i = 0; i < this.mlistExtensions.Count; i++)
            {
                if (sOut.EndsWith(this.mlistExtensions[i].ToUpper()))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
