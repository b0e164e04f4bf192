/*
 * Holds contact data (phone, mobile, fax, email and PEC, the last two each with a confirmation
 * copy) as bindable properties, and each setter calls NotifyPropertyChanged only when the value
 * really changes. Attribute rules such as length caps and the email pattern sit on the properties
 * and are applied by Validate. Validate then adds cross-field rules: at least one contact must be
 * given, and the confirmations must match. Validate is an iterator, so none of its checks run
 * until a caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Security;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable()]
    public class Contatto : BaseModel, IValidatableObject
    {
        #region Declarations
        /// <summary>
        /// Backing fields start null, and Validate treats null and empty alike as "not given".
        /// </summary>
        private string _Cellulare;
        private string _Email;
        private string _EmailConferma;
        private string _Fax;
        private string _Pec;
        private string _PecConferma;
        private string _Telefono;

        #endregion

        [DisplayName("Cellulare")]
        [StringLength(20, ErrorMessage = "Lunghezza massima 20 caratteri")]
        public string Cellulare
        {
            get
            {
                return _Cellulare;
            }

            set
            {

                // The equality guard, repeated in every setter here, means that assigning the same
                // string again raises no notification.
                if (value != this._Cellulare)
                {
                    _Cellulare = value;
                    this.NotifyPropertyChanged("Cellulare");
                }
            }
        }

        [DisplayName("Email")]
        [DataType(DataType.EmailAddress)]
        [RegularExpression(@"^([0-9a-zA-Z]+[-._+&])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$", ErrorMessage = "Formato non corretto per il campo email")]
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
                    _Email = value;
                    this.NotifyPropertyChanged("Email");
                }
            }
        }

        /// <summary>
        /// Validate does not run this property's attributes; it only compares its value with Email.
        /// </summary>
        [DisplayName("Email")]
        [DataType(DataType.EmailAddress)]
        [RegularExpression(@"^([0-9a-zA-Z]+[-._+&])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$", ErrorMessage = "Formato non corretto per il campo email di conferma")]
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
                    _EmailConferma = value;
                    this.NotifyPropertyChanged("EmailConferma");
                }
            }
        }

        [StringLength(20, ErrorMessage = "Lunghezza massima 20 caratteri")]
        [DisplayName("Fax")]
        public string Fax
        {
            get
            {
                return _Fax;
            }

            set
            {
                if (value != this._Fax)
                {
                    _Fax = value;
                    this.NotifyPropertyChanged("Fax");
                }
            }
        }

        /// <summary>
        /// DefaultValueAttribute only describes a default and does not assign the field, which
        /// still starts null.
        /// </summary>
        [DefaultValueAttribute("")]
        [DisplayName("Pec")]
        [DataType(DataType.EmailAddress)]
        [RegularExpression(@"^([0-9a-zA-Z]+[-._+&])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$", ErrorMessage = "Formato non correttoper il campo pec")]
        public string Pec
        {
            get
            {
                return _Pec;
            }

            set
            {
                if (value != this._Pec)
                {
                    _Pec = value;
                    this.NotifyPropertyChanged("Pec");
                }
            }
        }


        [DefaultValueAttribute("")]
        [DisplayName("Pec")]
        [DataType(DataType.EmailAddress)]
        [RegularExpression(@"^([0-9a-zA-Z]+[-._+&])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$", ErrorMessage = "Formato non corretto per il campo pec di conferma")]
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
                    _PecConferma = value;
                    this.NotifyPropertyChanged("PecConferma");
                }
            }
        }

        /// <summary>
        /// StringLength counts characters: 21 characters fail, and null passes.
        /// </summary>
        [DisplayName("Telefono")]
        [StringLength(20, ErrorMessage = "Lunghezza massima 20 caratteri")]
        public string Telefono
        {
            get
            {
                return _Telefono;
            }

            set
            {
                if (value != this._Telefono)
                {
                    _Telefono = value;
                    this.NotifyPropertyChanged("Telefono");
                }
            }
        }

        /// <summary>
        /// The incoming validationContext is not used; each property gets a fresh context naming
        /// it, so Validator finds that property's own attributes.
        /// </summary>
        [SecurityCritical]
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> results = new List<ValidationResult>();


            // Only these five properties get attribute checks; the two confirmation properties are
            // not among them.
            Validator.TryValidateProperty(this.Telefono, new ValidationContext(this, null, null) { MemberName = "Telefono" }, results);
            Validator.TryValidateProperty(this.Cellulare, new ValidationContext(this, null, null) { MemberName = "Cellulare" }, results);
            Validator.TryValidateProperty(this.Fax, new ValidationContext(this, null, null) { MemberName = "Fax" }, results);
            Validator.TryValidateProperty(this.Email, new ValidationContext(this, null, null) { MemberName = "Email" }, results);
            Validator.TryValidateProperty(this.Pec, new ValidationContext(this, null, null) { MemberName = "Pec" }, results);

            // Attribute errors are yielded first, before the cross-field rules below.
            foreach (ValidationResult vr in results)
            {
                yield return vr;
            }

            // Fax alone does not satisfy this rule: with only Fax filled, all four are empty and
            // the error is returned, tagged with the four member names.
            if (string.IsNullOrEmpty(this.Cellulare) && string.IsNullOrEmpty(this.Email) && string.IsNullOrEmpty(this.Pec) && string.IsNullOrEmpty(this.Telefono))
                yield return new ValidationResult("Inserire almeno un contatto", new string[] { "Email", "Pec", "Telefono", "Cellulare" });
            if(!string.IsNullOrEmpty(this.Email) && this.Email != this.EmailConferma)     
                yield return new ValidationResult("Conferma email errato."); 
            // The same rule applies to Pec and PecConferma.
            if (!string.IsNullOrEmpty(this.Pec) && this.Pec != this.PecConferma)
                yield return new ValidationResult("Conferma Pec errato."); 

        }
    }
}
