/*
 * Backs a modal form that edits one delivery address. The constructor takes the address model,
 * copies its values into validated fields (optional ones go into plain strings), and then attaches
 * the required, mobile-number and pin-code rules. Submit validates every field, checks for
 * internet access and guards against a second save with IsBusy. It then writes the field values
 * back into the same model and sends it through App.ClubService. A "success" reply shows a
 * confirmation and closes the modal; other replies and exceptions become alerts, and Cancel closes
 * the modal without copying the fields back.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models.FoodOrder;
using CLUBAPP.Models;
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using CLUBAPP.Views;
using CLUBAPP.Validators;
using CLUBAPP.Validators.Rules;

namespace CLUBAPP.ViewModels.FoodOrder
{
    /// <summary>
    /// Preserve with AllMembers keeps every member from being trimmed by the linker, so bindings
    /// that reach properties by name still find them.
    /// </summary>
    [Microsoft.Maui.Controls.Internals.Preserve(AllMembers = true)]
    public class DeliveryAddressEditViewModel : BaseViewModelNew
    {
        bool isBusy;
        public string Mcode { get; set; }
        public string UserId { get; set; }
        public ValidatableObject<string> FullName { get; set; }
        public ValidatableObject<string> MobileNo1 { get; set; }
        /// <summary>
        /// MobileNo2, Address2, GeoLocation and EmailId are plain strings with no validation rules,
        /// so an empty value never blocks a submit.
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

        bool isNotBusy;

        /// <summary>
        /// Setting IsBusy also sets IsNotBusy to the opposite value, so bindings to either property
        /// stay in step through this one setter.
        /// </summary>
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                isBusy = value;
                IsNotBusy = !isBusy;
                NotifyPropertyChanged(nameof(IsBusy));
               
            }
        }

        public bool IsNotBusy
        {
            get => isNotBusy;
            set
            {
                isNotBusy = value;
                NotifyPropertyChanged(nameof(IsNotBusy));
                
            }
        }

        /// <summary>
        /// The address handed to the constructor; SubmitClicked writes the form values back into
        /// this model before sending it.
        /// </summary>
        DeliveryAddressModel deliveryAddress;
        public DeliveryAddressModel DeliveryAddress
        {
            get => deliveryAddress;
            set
            {
                deliveryAddress = value;
                NotifyPropertyChanged(nameof(DeliveryAddress));
            }
        }

        public Command SubmitCommand { get; set; }
        public Command CancelCommand { get; set; }

        /// <summary>
        /// The order matters: DeliveryAddress, UserId and Mcode must be set before
        /// InitializeProperties reads them, and InitializeProperties must create the
        /// ValidatableObjects before AddValidationRules adds to their Validations, or that would
        /// hit a null reference.
        /// </summary>
        public DeliveryAddressEditViewModel(DeliveryAddressModel da)
        {
            DeliveryAddress = da;
            IsNotBusy = true;
            UserId = UserInfo.GetCardCode();
            Mcode = UserInfo.GetMcode();
            InitializeProperties();
            AddValidationRules();
            

            SubmitCommand = new Command(SubmitClicked);
            CancelCommand = new Command(CancelClicked);
        }

        private void InitializeProperties()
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

            // DeliveryAddress and deliveryAddress are the same stored model, read through the
            // property or the backing field.
            Address1.Value = DeliveryAddress.Address1;
            Address2 = DeliveryAddress.Address2;
            AddressType.Value = DeliveryAddress.AddressType;
            // The model's AddUserId gets this view model's UserId (the card code), while the
            // model's UserId gets Mcode; SubmitClicked repeats the same mapping.
            deliveryAddress.AddUserId = UserId;
            City.Value = DeliveryAddress.City;
            Country.Value = DeliveryAddress.Country;
            FullName.Value = DeliveryAddress.FullName;
            // The flag is trimmed and upper-cased before the compare, so " y " gives true and
            // anything other than Y gives false.
            IsDefaultAddress = DeliveryAddress.IsDefault.Trim().ToUpper() == "Y" ? true : false;
            Landmark.Value = DeliveryAddress.Landmark;
            MobileNo1.Value = DeliveryAddress.MobileNo1;
            PinCode.Value = DeliveryAddress.PinCode;
            Relation.Value = DeliveryAddress.Relation;
            State.Value = DeliveryAddress.State;
            deliveryAddress.UserId = Mcode;
        }

        private void AddValidationRules()
        {
            // Eight fields only need to be non-empty; the mobile number and pin code each get a
            // single format rule instead of the empty check.
            FullName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Name is Required" });
            Address1.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Address is Required" });
            Landmark.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Landmark is Required" });
            City.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "City is Required" });
            State.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "State is Required" });
            Country.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Country is Required" });
            AddressType.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Type of address is Required" });
            Relation.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Relation is Required" });
            MobileNo1.Validations.Add(new IsTenDigitMobileNumberRule<string> { ValidationMessage = "Mobile No. is not valid" });
            PinCode.Validations.Add(new IsSixDigitPinCodeRule<string> { ValidationMessage = "Pincode is not valid" });
        }

        private bool AreFieldsValid()
        {
            // Each Validate call is stored in its own variable before the results are combined, so
            // every field is checked rather than stopping at the first failure as a chained &&
            // would.
            bool isValidName = FullName.Validate();
            bool isValidAdd1 = Address1.Validate();
            bool isValidLand = Landmark.Validate();
            bool isValidCity = City.Validate();
            bool isValidState = State.Validate();
            bool isValidCountry = Country.Validate();
            bool isValidAddType = AddressType.Validate();
            bool isValidRelation = Relation.Validate();
            bool isValidMobile = MobileNo1.Validate();
            bool isValidPin = PinCode.Validate();

            return isValidName && isValidAdd1 && isValidLand && isValidCity && isValidState && isValidCountry && isValidAddType && isValidRelation && isValidMobile && isValidPin;
        }

        async void SubmitClicked(object obj)
        {
            
            // When any field fails validation, nothing is sent and the busy flag is left as it
            // was.
            if (AreFieldsValid())
            {
                try
                {
                    if (isConnection())
                    {
                        // A tap that arrives while an earlier save is still awaiting the service
                        // returns here instead of sending again.
                        if (IsBusy)
                        {
                            return;
                        }

                        IsBusy = true;

                        DeliveryAddress.FullName = FullName.Value;
                        DeliveryAddress.Relation = Relation.Value;
                        DeliveryAddress.UserId = Mcode;
                        DeliveryAddress.AddUserId = UserId;
                        DeliveryAddress.PinCode = PinCode.Value;
                        DeliveryAddress.Address1 = Address1.Value;
                        DeliveryAddress.Address2 = Address2;
                        DeliveryAddress.AddressType = AddressType.Value;
                        DeliveryAddress.City = City.Value;
                        DeliveryAddress.State = State.Value;
                        DeliveryAddress.Country = Country.Value;
                        // Maps the switch back to the "Y"/"N" form that InitializeProperties read.
                        DeliveryAddress.IsDefault = IsDefaultAddress ? "Y" : "N";
                        DeliveryAddress.Landmark = Landmark.Value;
                        DeliveryAddress.MobileNo1 = MobileNo1.Value;
                        // These fields have no inputs on this form, so they keep their saved
                        // values, and go as empty strings when they have none.
                        DeliveryAddress.MobileNo2 ??= "";
                        DeliveryAddress.EmailId ??= "";
                        DeliveryAddress.GeoLocation ??= "";

                        // The model goes to ClubService's AddMemberDeliveryAddress, and the
                        // reply's DataKey decides which branch runs; a null reply falls through to
                        // the generic alert.
                        var result = await App.ClubService.AddMemberDeliveryAddress(DeliveryAddress);

                        if (result != null)
                        {
                            // DataKey is lower-cased and trimmed before the compare, so " Success
                            // " counts as success. DataDet supplies the alert message in both
                            // branches, while DataKey becomes the alert title on failure.
                            if (result.DataKey.ToLower().Trim() == "success")
                            {
                                await Shell.Current.DisplayAlert(("Address Edited!"), result.DataDet, "OK");
                                // The modal closes only after the user dismisses the confirmation,
                                // because the alert is awaited first.
                                await Application.Current.MainPage.Navigation.PopModalAsync();
                            }
                            else
                                await Shell.Current.DisplayAlert(result.DataKey, result.DataDet, "OK");
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert(("Alert"), "Something went wrong!", "OK");
                        }
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert(("Alert"), "Please check Internet connection!", "OK");
                    }
                }
                catch (Exception ex)
                {
                    // An async void handler has no caller to observe an exception, so errors are
                    // caught here and shown as an alert.
                    await Shell.Current.DisplayAlert("Error", ex.Message, "OK");
                }
                finally
                {
                    // Runs after success, failure or an exception alike, so a later tap can submit
                    // again.
                    IsBusy = false;
                }
            }
        }
        /// <summary>
        /// The form values are never copied back here, so the model keeps what it had, apart from
        /// the user ids set when the form was built.
        /// </summary>
        async void CancelClicked(object obj)
        {
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }


        /// <summary>
        /// Returns true only when NetworkAccess is Internet; None, Local, ConstrainedInternet and
        /// Unknown all count as no connection.
        /// </summary>
        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }

            return true;
        }
    }
}
