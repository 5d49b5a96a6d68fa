/*
 * Holds one course layout row for eighteen holes as flat, numbered properties rather than a
 * collection. Each hole n has HOLEn, YARDAGEn, PARn and STROKEINDEXn, and the whole set is tagged
 * by course, tournament and tee colour. Code that reads hole n must pick the property whose suffix
 * is n, so a loop over holes needs reflection or an explicit switch. No member carries an
 * attribute or any logic, so values stay exactly as assigned.
 */
using Newtonsoft.Json;

namespace CLUBAPP.Models
{
    public class HolePars
    {
        /// <summary>
        /// COURSEID, TOURNAMENTID and TEECOLOR are the only text fields, and together they tell
        /// which layout the numbered values belong to; nothing here checks that they are set.
        /// </summary>
        public string COURSEID { get; set; }
        public string TOURNAMENTID { get; set; }
        public string TEECOLOR { get; set; }
        /// <summary>
        /// Each hole group repeats this four-property pattern. An unset integer stays 0 and an
        /// unset yardage stays 0.0, which cannot be told apart from a real zero.
        /// </summary>
        public int HOLE1 { get; set; }
        /// <summary>
        /// Yardage alone is a double, so fractional distances survive, while par and stroke index
        /// are whole numbers.
        /// </summary>
        public double YARDAGE1 { get; set; }
        public int PAR1 { get; set; }
        public int STROKEINDEX1 { get; set; }
        public int HOLE2 { get; set; }
        public double YARDAGE2 { get; set; }
        public int PAR2 { get; set; }
        public int STROKEINDEX2 { get; set; }
        public int HOLE3 { get; set; }
        public double YARDAGE3 { get; set; }
        public int PAR3 { get; set; }
        public int STROKEINDEX3 { get; set; }
        public int HOLE4 { get; set; }
        public double YARDAGE4 { get; set; }
        public int PAR4 { get; set; }
        public int STROKEINDEX4 { get; set; }
        public int HOLE5 { get; set; }
        public double YARDAGE5 { get; set; }
        public int PAR5 { get; set; }
        public int STROKEINDEX5 { get; set; }
        public int HOLE6 { get; set; }
        public double YARDAGE6 { get; set; }
        public int PAR6 { get; set; }
        public int STROKEINDEX6 { get; set; }
        public int HOLE7 { get; set; }
        public double YARDAGE7 { get; set; }
        public int PAR7 { get; set; }
        public int STROKEINDEX7 { get; set; }
        public int HOLE8 { get; set; }
        public double YARDAGE8 { get; set; }
        public int PAR8 { get; set; }
        public int STROKEINDEX8 { get; set; }
        public int HOLE9 { get; set; }
        public double YARDAGE9 { get; set; }
        public int PAR9 { get; set; }
        public int STROKEINDEX9 { get; set; }
        public int HOLE10 { get; set; }
        public double YARDAGE10 { get; set; }
        public int PAR10 { get; set; }
        public int STROKEINDEX10 { get; set; }
        public int HOLE11 { get; set; }
        public double YARDAGE11 { get; set; }
        public int PAR11 { get; set; }
        public int STROKEINDEX11 { get; set; }
        public int HOLE12 { get; set; }
        public double YARDAGE12 { get; set; }
        public int PAR12 { get; set; }
        public int STROKEINDEX12 { get; set; }
        public int HOLE13 { get; set; }
        public double YARDAGE13 { get; set; }
        public int PAR13 { get; set; }
        public int STROKEINDEX13 { get; set; }
        public int HOLE14 { get; set; }
        public double YARDAGE14 { get; set; }
        public int PAR14 { get; set; }
        public int STROKEINDEX14 { get; set; }
        public int HOLE15 { get; set; }
        public double YARDAGE15 { get; set; }
        public int PAR15 { get; set; }
        public int STROKEINDEX15 { get; set; }
        public int HOLE16 { get; set; }
        public double YARDAGE16 { get; set; }
        public int PAR16 { get; set; }
        public int STROKEINDEX16 { get; set; }
        public int HOLE17 { get; set; }
        public double YARDAGE17 { get; set; }
        public int PAR17 { get; set; }
        public int STROKEINDEX17 { get; set; }
        /// <summary>
        /// The eighteenth group is the last; there is no property for a nineteenth hole.
        /// </summary>
        public int HOLE18 { get; set; }
        public double YARDAGE18 { get; set; }
        public int PAR18 { get; set; }
        public int STROKEINDEX18 { get; set; }




    }
}
