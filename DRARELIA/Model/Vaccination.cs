/*
 * Records one scheduled Vaccin for the EnfantFk record, with estimated and actual dates, and
 * derives a status and a display colour from them.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows.Media;

namespace DRARELIA.Model
{
    public class Vaccination
    {
        public Vaccination()
        {

        }
        public int VaccinationId { get; set; }
        public DateTime DateEstimee { get; set; }
        public DateTime DateEffectivee { get; set; }
        public bool IsSelfManaged { get; set; }
        public string Note { get; set; }

        public int EnfantFk { get; set; }

        public int VaccinId { get; set; }
        public Vaccin Vaccin { get; set; }
       
        /// <summary>
        /// NotMapped keeps this property out of the database schema, so it only ever holds a value
        /// set in memory.
        /// </summary>
        [NotMapped]
        public string NomVaccin { get; set; }

        /// <summary>
        /// A DateEffectivee still at default(DateTime) means not yet done. These two properties are
        /// exact negations of each other.
        /// </summary>
        public bool IsNotFinished => DateEffectivee == default && !IsSelfManaged;
        public bool IsFinished => DateEffectivee != default || IsSelfManaged;

        /// <summary>
        /// Retourne Soit -1, 0 ,1
        /// </summary>
        public int IsNotFinishedAndLate()
        {
            // This ignores DateEffectivee and IsSelfManaged. It returns -1 when DateEstimee is
            // after today, 0 when more than 30 whole days have passed, and 1 otherwise; for
            // example, 10 days past gives 1 and 31 days past gives 0.
            if (DateEstimee > DateTime.Today)
                return -1;


            if ((DateTime.Today - DateEstimee).Days > 30)
                return 0;

            return 1;
        }

        public SolidColorBrush GetColor()
        {
            // Finished entries show green whatever their dates. Otherwise a future date shows
            // white, up to 30 days late shows orange, and anything later shows red.
            if (IsFinished)
                return new SolidColorBrush(Colors.GreenYellow);

            if(IsNotFinishedAndLate() == -1)
                return new SolidColorBrush(Colors.White);

            if (IsNotFinishedAndLate() == 1)
                return new SolidColorBrush(Colors.Orange);

            return new SolidColorBrush(Colors.Red);
        }
    }
}
