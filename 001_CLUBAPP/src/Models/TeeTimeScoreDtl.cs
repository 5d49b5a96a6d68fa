/*
 * Holds one player's golf scorecard for a booking and keeps the front-nine, back-nine and overall
 * sums in step with the eighteen hole scores. Every hole setter stores its value, raises
 * PropertyChanged for that hole, then calls setTotal. setTotal reassigns OUT_VAL, IN_VAL and TOTAL
 * through their own setters, so each of them notifies too. A closed flag decides whether the card
 * may still be edited.
 */
using System;
using Newtonsoft.Json;
using System.ComponentModel;


namespace CLUBAPP.Models
{
    public class TeeTimeScoreDtl : INotifyPropertyChanged
    {
        public int AUTOID { get; set; }
        public string BOOKINGTYPE { get; set; }
        public string BOOKINGNO { get; set; }
        public string BOOKINGDATE { get; set; }
        public string COURSEID { get; set; }
        public string STARTER_POINT { get; set; }
        public string SLOTTIME { get; set; }
        public string HOLENO { get; set; }
        public string PRIMARYMCODE { get; set; }
        public string PRIMARYMNAME { get; set; }
        public string FRIENDID { get; set; }
        public string PLAYERTYPE { get; set; }
        public string PLAYERNAME { get; set; }
        public string EMAIL { get; set; }
        public string MOBILE { get; set; }


        /// <summary>
        /// The tee marker is the only text field that notifies on change. The booking and player
        /// fields above are plain auto-properties, so editing them does not refresh bound views.
        /// </summary>
        private string teemarker;
        public string TEEMARKER
        {
            get { return teemarker; }
            set { teemarker = value; NotifyPropertyChanged(nameof(TEEMARKER)); }
        }

        /// <summary>
        /// Holes 1 to 9 feed OUT_VAL. Changing any of them also raises notifications for OUT_VAL,
        /// IN_VAL and TOTAL through setTotal.
        /// </summary>
        private int hole1; public int HOLE1
        {
            get { return hole1; }
            set { hole1 = value; NotifyPropertyChanged(nameof(HOLE1)); setTotal(); }
        }
        private int hole2; public int HOLE2
        {
            get { return hole2; }
            set { hole2 = value; NotifyPropertyChanged(nameof(HOLE2)); setTotal(); }
        }
        private int hole3; public int HOLE3
        {
            get { return hole3; }
            set { hole3 = value; NotifyPropertyChanged(nameof(HOLE3)); setTotal(); }
        }
        private int hole4; public int HOLE4
        {
            get { return hole4; }
            set { hole4 = value; NotifyPropertyChanged(nameof(HOLE4)); setTotal(); }
        }
        private int hole5; public int HOLE5
        {
            get { return hole5; }
            set { hole5 = value; NotifyPropertyChanged(nameof(HOLE5)); setTotal();}
        }
        private int hole6; public int HOLE6
        {
            get { return hole6; }
            set { hole6 = value; NotifyPropertyChanged(nameof(HOLE6)); setTotal(); }
        }
        private int hole7; public int HOLE7
        {
            get { return hole7; }
            set { hole7 = value; NotifyPropertyChanged(nameof(HOLE7)); setTotal(); }
        }
        private int hole8; public int HOLE8
        {
            get { return hole8; }
            set { hole8 = value; NotifyPropertyChanged(nameof(HOLE8)); setTotal(); }
        }
        private int hole9; public int HOLE9
        {
            get { return hole9; }
            set { hole9 = value; NotifyPropertyChanged(nameof(HOLE9)); setTotal(); }
        }
        /// <summary>
        /// Holes 10 to 18 feed IN_VAL; their setters follow the same pattern as the first nine.
        /// </summary>
        private int hole10; public int HOLE10
        {
            get { return hole10; }
            set { hole10 = value; NotifyPropertyChanged(nameof(HOLE10)); setTotal(); }
        }
        private int hole11; public int HOLE11
        {
            get { return hole11; }
            set { hole11 = value; NotifyPropertyChanged(nameof(HOLE11)); setTotal(); }
        }
        private int hole12; public int HOLE12
        {
            get { return hole12; }
            set { hole12 = value; NotifyPropertyChanged(nameof(HOLE12)); setTotal(); }
        }
        private int hole13; public int HOLE13
        {
            get { return hole13; }
            set { hole13 = value; NotifyPropertyChanged(nameof(HOLE13)); setTotal(); }
        }
        private int hole14; public int HOLE14
        {
            get { return hole14; }
            set { hole14 = value; NotifyPropertyChanged(nameof(HOLE14)); setTotal(); }
        }
        private int hole15; public int HOLE15
        {
            get { return hole15; }
            set { hole15 = value; NotifyPropertyChanged(nameof(HOLE15)); setTotal(); }
        }
        private int hole16; public int HOLE16
        {
            get { return hole16; }
            set { hole16 = value; NotifyPropertyChanged(nameof(HOLE16)); setTotal(); }
        }
        private int hole17; public int HOLE17
        {
            get { return hole17; }
            set { hole17 = value; NotifyPropertyChanged(nameof(HOLE17)); setTotal(); }
        }
        private int hole18; public int HOLE18
        {
            get { return hole18; }
            set { hole18 = value; NotifyPropertyChanged(nameof(HOLE18)); setTotal(); }
        }

        /// <summary>
        /// OUT_VAL, IN_VAL and TOTAL have public setters, so a direct assignment sticks only until
        /// the next hole assignment recomputes all three from the hole fields.
        /// </summary>
        private int out_val; 
        public int OUT_VAL {
            get { return out_val; }
            set { out_val = value; NotifyPropertyChanged(nameof(OUT_VAL)); }
        }

        private int in_val;
        public int IN_VAL
        {
            get { return in_val; }
            set { in_val = value; NotifyPropertyChanged(nameof(IN_VAL)); }
        }


        /// <summary>
        /// An unset hole counts as 0, so a partly entered card shows the running sum of the holes
        /// entered so far.
        /// </summary>
        private int total;
        public int TOTAL
        {
            get { return total; }
            set { total = value; NotifyPropertyChanged(nameof(TOTAL)); }
        }


        public string SCORE_STATUS { get; set; }
        /// <summary>
        /// SCORE_STATUS, ISUPLOADED and ISCLOSED are raw strings; only ISCLOSED is read by this
        /// class.
        /// </summary>
        public string ISUPLOADED { get; set; }
        public string ISCLOSED { get; set; }
        public string ADDUSER { get; set; }
        public string ACCEPTANCE_DECLINE { get; set; }
        public string ACCEPTANCE_DECLINE_PERSON { get; set; }

        /// <summary>
        /// The card stays editable unless ISCLOSED, trimmed and upper-cased, is "Y"; a null or
        /// empty value leaves it editable.
        /// </summary>
        [JsonIgnore]
        public bool IsEditable
        {
            get
            {
                if (string.IsNullOrEmpty(ISCLOSED) || ISCLOSED.Trim().ToUpper() != "Y")
                {
                    return true;
                }
                return false;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Uses a null-conditional invoke, so with no subscribers nothing is raised and no
        /// exception occurs.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Recomputes all three sums from the current holes, so the result is the same whichever
        /// hole changed.
        /// </summary>
        private void setTotal()
        {
            // OUT_VAL and IN_VAL are set first because TOTAL reads them back. With holes 1 to 9 at
            // 4 and holes 10 to 18 at 5, OUT_VAL is 36, IN_VAL is 45 and TOTAL is 81.
            OUT_VAL = HOLE1 + HOLE2 + HOLE3 + HOLE4 + HOLE5 + HOLE6 + HOLE7 + HOLE8 + HOLE9;
            IN_VAL = HOLE10 + HOLE11 + HOLE12 + HOLE13 + HOLE14 + HOLE15 + HOLE16 + HOLE17 + HOLE18;
            TOTAL = OUT_VAL + IN_VAL;


        }
        
    }
}
