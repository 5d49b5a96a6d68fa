/*
 * Backs a form for adding a member delivery address: each checked input is a
 * ValidatableObject<string> whose rules are attached in the constructor. SubmitCommand validates
 * them all, builds a DeliveryAddressModel from the values and sends it through
 * App.ClubService.AddMemberDeliveryAddress. The constructor order matters, because
 * InitializeProperties must create the wrappers before AddValidationRules adds rules to them.
 * IsBusy and IsNotBusy are kept opposite so the page can bind to either, and IsBusy also stops a
 * second submit while a request is pending. A success reply or a cancel pops the modal page.
 */
using CLUBAPP.Validators.Rules;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using CLUBAPP.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Validators;
using Microsoft.Maui.Networking;
using CLUBAPP.Helpers;
using CLUBAPP.Models;

// All the code in this file is included in all platforms.
namespace CLUBAPP.ViewModels.FoodOrder
{
    /// <summary>
    /// Base for view models that raise PropertyChanged; the DataContract attribute opts the type
    /// into data contract serialization.
    /// </summary>
    [Preserve(AllMembers = true)]
    [DataContract]
    public class BaseViewModelNew : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills propertyName with the calling member's name when no argument is
        /// given, so a setter could call this bare; the setters below still pass the name
        /// explicitly.
        /// </summary>
        protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            // The null-conditional call skips raising when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }



    [Preserve(AllMembers = true)]
    public class DeliveryAddressAddViewModel : BaseViewModelNew
    {
        /// <summary>
        /// Backing fields for the busy pair; the IsBusy setter keeps isNotBusy as its inverse.
        /// </summary>
        private bool isBusy;

        private bool isNotBusy;

        /// <summary>
        /// Holds the model built on the latest submit; it is replaced on each attempt that passes
        /// validation and the connectivity check.
        /// </summary>
        private DeliveryAddressModel deliveryAddress;
        public DeliveryAddressAddViewModel()
        {
            // Set explicitly because isNotBusy would otherwise start false while isBusy is also
            // false.
            IsNotBusy = true;
            // Must run before AddValidationRules, which adds to the Validations of these wrappers
            // and would hit null references if they did not exist yet.
            InitializeProperties();
            AddValidationRules();
            SubmitCommand = new Command(SubmitClicked);
            CancelCommand = new Command(CancelClicked);

            // Both identifiers are read from UserInfo once, at construction, and copied into the
            // model on each submit.
            UserId = UserInfo.GetCardCode();
            Mcode = UserInfo.GetMcode();
        }

        public string Mcode { get; set; }
        public string UserId { get; set; }
        public ValidatableObject<string> FullName { get; set; }
        public ValidatableObject<string> MobileNo1 { get; set; }
        /// <summary>
        /// Plain string fields such as this one carry no rules and are not checked by
        /// AreFieldsValid.
        /// </summary>
        public string MobileNo2 { get; set; }
        public ValidatableObject<string> Address1 { get; set; }
        public string Address2 { get; set; }
        public ValidatableObject<string> Landmark { get; set; }
        public ValidatableObject<string> City { get; set; }
        public ValidatableObject<string> State { get; set; }
        public ValidatableObject<string> Country { get; set; }
        public ValidatableObject<string> PinCode { get; set; }
        public string GeoLocation { get; set; }
        public ValidatableObject<string> AddressType { get; set; }
        public bool IsDefaultAddress { get; set; }
        public ValidatableObject<string> Relation { get; set; }
        public string EmailId { get; set; }

        /// <summary>
        /// Setting IsBusy also sets IsNotBusy to the opposite value, so PropertyChanged is raised
        /// for both.
        /// </summary>
        public bool IsBusy
        {
            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged("IsBusy");
            }
            get { return isBusy; }
        }

        public bool IsNotBusy
        {
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged("IsNotBusy");
            }
            get { return isNotBusy; }
        }

        public Command SubmitCommand { get; set; }

        public Command CancelCommand { get; set; }

        /// <summary>
        /// Creates a fresh wrapper for every validated field; City, State and Country are prefilled
        /// with fixed default values the user can overwrite.
        /// </summary>
        void InitializeProperties()
        {
            FullName = new ValidatableObject<string>();
            MobileNo1 = new ValidatableObject<string>();
            Address1 = new ValidatableObject<string>();
            Landmark = new ValidatableObject<string>();
            City = new ValidatableObject<string>();
            State = new ValidatableObject<string>();
            Country = new ValidatableObject<string>();
            PinCode = new ValidatableObject<string>();
            AddressType = new ValidatableObject<string>();
            Relation = new ValidatableObject<string>();

            City.Value = "Hyderabad";
            State.Value = "Telangana";
            Country.Value = "India";


        }

        /// <summary>
        /// Attaches one rule per field, each with its own message: a not-empty check for the text
        /// fields, and format rules for MobileNo1 and PinCode.
        /// </summary>
        void AddValidationRules()
        {
            FullName.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "Name is Required" });

            Address1.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "Address is Required" });

            Landmark.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "Landmark is Required" });

            City.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "City is Required" });

            State.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "State is Required" });

            Country.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "Country is Required" });

            AddressType.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "Type of address is Required" });

            Relation.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "Relation is Required" });

            MobileNo1.Validations.Add(new IsTenDigitMobileNumberRule<string>() { ValidationMessage = "Mobile No. is not valid" });

            PinCode.Validations.Add(new IsSixDigitPinCodeRule<string>() { ValidationMessage = "Pincode is not valid" });
        }

        /// <summary>
        /// Uses the non-short-circuit &amp; so every Validate call runs even after one fails; with
        /// &amp;&amp; an empty FullName would leave the remaining fields unvalidated. Example:
        /// empty FullName and a five-digit PinCode give false, and both fields are still validated.
        /// </summary>
        private bool AreFieldsValid()
        {
            bool isValidFullName= FullName.Validate();
            bool isValidAddress1 = Address1.Validate();
            bool isValidLandmark = Landmark.Validate();
            bool isValidCity = City.Validate();
            bool isValidState = State.Validate();
            bool isValidCountry = Country.Validate();
            bool isValidAddressType = AddressType.Validate();
            bool isValidRelation = Relation.Validate();
            bool isValidMobileNumber = MobileNo1.Validate();
            bool isValidPinCode = PinCode.Validate();
            return isValidFullName & isValidAddress1 & isValidLandmark & isValidCity & isValidState & isValidCountry & 
                isValidAddressType & isValidRelation & isValidMobileNumber & isValidPinCode;
        }

        /// <summary>
        /// Bound through SubmitCommand; invalid input just ends the method, because the per-field
        /// validation has already run.
        /// </summary>
        private async void SubmitClicked(object obj)
        {
            if (AreFieldsValid())
            {
                // Checked after validation, so a repeated tap during an in-flight request returns
                // without sending a second address.
                if (IsBusy)
                {
                    return;
                }
                try
                {
                    // Connectivity access
                    if (isConnection())
                    {
                        // Set only after the connectivity check passes; the finally block clears
                        // it on every path out of the try.
                        IsBusy = true;

                        deliveryAddress = new DeliveryAddressModel();
                        deliveryAddress.Address1 = Address1.Value;
                        deliveryAddress.Address2 = Address2;
                        deliveryAddress.AddressType = AddressType.Value;
                        deliveryAddress.AddUserId = UserId;
                        // AutoId 0 and the empty EmailId, GeoLocation and MobileNo2 are sent as
                        // fixed values; this view model's own GeoLocation and EmailId properties
                        // are not copied.
                        deliveryAddress.AutoId = 0;
                        deliveryAddress.City = City.Value;
                        deliveryAddress.Country = Country.Value;
                        deliveryAddress.EmailId = "";
                        deliveryAddress.FullName = FullName.Value;
                        deliveryAddress.GeoLocation = "";
                        // The bool is sent as a "Y"/"N" string, and Void is always sent as "N".
                        deliveryAddress.IsDefault = IsDefaultAddress ? "Y" : "N";
                        deliveryAddress.Landmark = Landmark.Value;
                        deliveryAddress.MobileNo1 = MobileNo1.Value;
                        deliveryAddress.MobileNo2 = "";
                        deliveryAddress.PinCode = PinCode.Value;
                        deliveryAddress.Relation = Relation.Value;
                        deliveryAddress.State = State.Value;
                        // Mapping to note: the model's AddUserId takes UserId, while its UserId
                        // takes Mcode.
                        deliveryAddress.UserId = Mcode;
                        deliveryAddress.Void = "N";


                        KeyDescDetails response = await App.ClubService.AddMemberDeliveryAddress(deliveryAddress);
                        if (response != null)
                        {
                            // The key is lowercased and trimmed before comparing, so " Success "
                            // also counts as success.
                            if (response.DataKey.ToLower().Trim() == "success")
                            {
                                await Shell.Current.DisplayAlert("Address added!", response.DataDet, "OK");

                                // The modal closes only on success; a failure key is shown with
                                // the server's detail and the form stays open for correction.
                                await App.Current.MainPage.Navigation.PopModalAsync();
                            }
                            else 
                            {
                                await Shell.Current.DisplayAlert(response.DataKey, response.DataDet, "OK");
                            }
                        }
                        else
                        {
                            // A null reply gets a generic alert and the form stays open.
                            await Shell.Current.DisplayAlert("Alert", "Something went wrong!", "OK");
                        }
                    }
                    else
                    {
                        // there is no internet connection 
                        await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                    }

                }
                catch (Exception e)
                {
                    // Catches anything from building, sending or alerting and shows its message;
                    // because the method is async void, an uncaught exception would otherwise go
                    // unhandled.
                    await Shell.Current.DisplayAlert("Error", e.Message, "OK");
                }
                finally
                {
                    IsBusy = false;
                }
            }
        }

        private async void CancelClicked(object obj)
        {
            // Cancel pops the modal without validating or saving anything.
            await App.Current.MainPage.Navigation.PopModalAsync();
        }
        
        #region Misc
        /// <summary>
        /// True only when NetworkAccess is Internet; ConstrainedInternet, Local, None and Unknown
        /// all count as offline.
        /// </summary>
        public bool isConnection()
        {
            NetworkAccess accessType = Connectivity.NetworkAccess;
            if (accessType == NetworkAccess.Internet)
                return true;
            else
                return false;
        } 
        #endregion


    }
}
