/*
 * Holds seven string contact fields (Telefono, Cellulare, Fax, Email, Pec and the confirmation
 * copies EmailConferma and PecConferma) as serializable, bindable properties and checks them in
 * Validate. Each setter stores the value and calls NotifyPropertyChanged only when the new string
 * differs, so assigning the same text raises nothing. Validate first runs the attribute rules of
 * five properties, then adds cross-field rules: at least one contact must be present, and each
 * filled address must match its confirmation copy.
 */
namespace DichiarazioniOfflineWPF2017.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;

    [Serializable]
    public class Contatto : BaseModel, IValidatableObject
    {
        #region Private Properties

        /// <summary>
        /// Backing fields start as null; the checks in Validate treat null and empty text alike.
        /// </summary>
        private string _Cellulare;

        private string _Email;

        private string _EmailConferma;

        private string _Fax;

        private string _Pec;

        private string _PecConferma;

        private string _Telefono;

        #endregion Private Properties

        #region Public Properties

        /// <summary>
        /// The setter accepts text of any length; the 20-character limit is only reported when
        /// Validate or another validator call checks it, and a null value passes this rule.
        /// </summary>
        [StringLength(20, ErrorMessage = "Lunghezza massima 20 caratteri")]
        [DisplayName("Cellulare")]
        public string Cellulare
        {
            get
            {
                return this._Cellulare;
            }
            set
            {
                // Ordinal string comparison: a change of letter case counts as a change and
                // notifies, while re-assigning identical text does not.
                if (value != this._Cellulare)
                {
                    this._Cellulare = value;
                    this.NotifyPropertyChanged("Cellulare");
                }
            }
        }

        /// <summary>
        /// An empty or null Email passes this pattern, so an unset Email is never a format error;
        /// the rule requiring some contact to be present lives in Validate.
        /// </summary>
        [DisplayName("Email")]
        [RegularExpression(@"^([0-9a-zA-Z]+[-._+&])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$", ErrorMessage = "Formato non corretto per il campo email")]
        [DataType(DataType.EmailAddress)]
        public string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                if (value != this._Email)
                {
                    this._Email = value;
                    this.NotifyPropertyChanged("Email");
                }
            }
        }

        /// <summary>
        /// Uses the same pattern as Email, but Validate does not pass this property to
        /// TryValidateProperty; its check there is only equality with Email.
        /// </summary>
        [DisplayName("Email")]
        [RegularExpression(@"^([0-9a-zA-Z]+[-._+&])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$", ErrorMessage = "Formato non corretto per il campo email di conferma")]
        [DataType(DataType.EmailAddress)]
        public string EmailConferma
        {
            get
            {
                return _EmailConferma;
            }
            set
            {
                if (value != this._EmailConferma)
                {
                    this._EmailConferma = value;
                    this.NotifyPropertyChanged("EmailConferma");
                }
            }
        }

        [DisplayName("Fax")]
        [StringLength(20, ErrorMessage = "Lunghezza massima 20 caratteri")]
        public string Fax
        {
            get
            {
                return this._Fax;
            }
            set
            {
                if (value != this._Fax)
                {
                    this._Fax = value;
                    this.NotifyPropertyChanged("Fax");
                }
            }
        }

        /// <summary>
        /// DefaultValue is metadata only and assigns nothing; the backing field still starts as
        /// null.
        /// </summary>
        [RegularExpression(@"^([0-9a-zA-Z]+[-._+&])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$", ErrorMessage = "Formato non correttoper il campo pec")]
        [DataType(DataType.EmailAddress)]
        [DisplayName("Pec")]
        [DefaultValue("")]
        public string Pec
        {
            get
            {
                return this._Pec;
            }
            set
            {
                if (value != this._Pec)
                {
                    this._Pec = value;
                    this.NotifyPropertyChanged("Pec");
                }
            }
        }

        [DefaultValue("")]
        [DisplayName("Pec")]
        [RegularExpression(@"^([0-9a-zA-Z]+[-._+&])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$", ErrorMessage = "Formato non corretto per il campo pec di conferma")]
        [DataType(DataType.EmailAddress)]
        public string PecConferma
        {
            get
            {
                return _PecConferma;
            }
            set
            {
                if (value != this._PecConferma)
                {
                    this._PecConferma = value;
                    this.NotifyPropertyChanged("PecConferma");
                }
            }
        }

        [DisplayName("Telefono")]
        [StringLength(20, ErrorMessage = "Lunghezza massima 20 caratteri")]
        public string Telefono
        {
            get
            {
                return this._Telefono;
            }
            set
            {
                if (value != this._Telefono)
                {
                    this._Telefono = value;
                    this.NotifyPropertyChanged("Telefono");
                }
            }
        }

        #endregion Public Properties

        #region Validate Method

        /// <summary>
        /// Iterator method: nothing runs until the caller enumerates the result, and each new
        /// enumeration repeats every check. Each TryValidateProperty call gets a fresh context
        /// naming one member, so the attribute rules of that property are applied and its errors
        /// carry that member name.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();
            Validator.TryValidateProperty(Telefono, new ValidationContext(this, null, null) { MemberName = "Telefono" }, results);
            Validator.TryValidateProperty(Cellulare, new ValidationContext(this, null, null) { MemberName = "Cellulare" }, results);
            Validator.TryValidateProperty(Fax, new ValidationContext(this, null, null) { MemberName = "Fax" }, results);
            Validator.TryValidateProperty(Email, new ValidationContext(this, null, null) { MemberName = "Email" }, results);
            Validator.TryValidateProperty(Pec, new ValidationContext(this, null, null) { MemberName = "Pec" }, results);
            // Attribute errors are yielded first, in the order Telefono, Cellulare, Fax, Email,
            // Pec.
            foreach (var error in results)
                yield return error;

            // Fax does not count as a contact: with only Fax filled in, all four tested fields are
            // empty, so this error is yielded and tied to the four named members.
            if (string.IsNullOrEmpty(Cellulare) && string.IsNullOrEmpty(Email) && string.IsNullOrEmpty(Pec) && string.IsNullOrEmpty(Telefono))
                yield return new ValidationResult("Inserire almeno un contatto", new[] { "Email", "Pec", "Telefono", "Cellulare" });

            // A filled Email with EmailConferma still null yields this error; an empty Email skips
            // the test even if EmailConferma holds text. The result names no member.
            if (!string.IsNullOrEmpty(Email) && Email != EmailConferma)
                yield return new ValidationResult("Conferma email errato.");

            // Same rule for Pec. The comparison is exact and case-sensitive, so values differing
            // only in letter case still fail.
            if (!string.IsNullOrEmpty(Pec) && Pec != PecConferma)
                yield return new ValidationResult("Conferma Pec errato.");
        }

        #endregion Validate Method
    }
}
