/*
 * Describes one package file in a selectable list for validation: its name, path, selection flag,
 * outcome text, error-file path and validation state, each setter calling NotifyPropertyChanged
 * with the property name.
 */
using System;
using System.ComponentModel;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class PackageToValidate : BaseModel, INotifyPropertyChanged
    {
        #region attributi
        private bool _IsSelected = false;
        private string _PackageErrorFile = null;
        private string _PackageName;
        private string _PackageOutcome;
        private string _PackagePath;
        private ModelEnum.VALIDATION_STATE _State;
        #endregion attributi

        #region costruttori
        /// <summary>
        /// Leaves State at the enum member with value zero and the name, path and outcome at null.
        /// </summary>
        public PackageToValidate() { }

        /// <summary>
        /// Costruttore alternativo
        /// </summary>
        public PackageToValidate(string packagename, string packagepath, bool isselected)
        {
            PackageName = packagename;
            PackagePath = packagepath;
            IsSelected = isselected;
            State = ModelEnum.VALIDATION_STATE.NULL;
        }  
        #endregion costruttori        

        #region properties
        public bool IsSelected
        {
            get { return _IsSelected; }
            set { _IsSelected = value; NotifyPropertyChanged("IsSelected"); }
        }

        public string PackageErrorFile
        {
            get { return _PackageErrorFile; }
            set { _PackageErrorFile = value; NotifyPropertyChanged("PackageErrorFile"); }
        }

        public string PackageName
        {
            get { return _PackageName; }
            set { _PackageName = value; NotifyPropertyChanged("PackageName"); }
        }

        public string PackageOutcome
        {
            get { return _PackageOutcome; }
            set { _PackageOutcome = value; NotifyPropertyChanged("PackageOutcome"); }
        }

        public string PackagePath
        {
            get { return _PackagePath; }
            set { _PackagePath = value; NotifyPropertyChanged("PackagePath"); }
        }

        public ModelEnum.VALIDATION_STATE State
        {
            get { return _State; }
            set { _State = value; NotifyPropertyChanged("State"); }
        }

        #endregion properties
    }
}
