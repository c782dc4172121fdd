/*
 * Links a child, through EnfantFk, to a Vaccin and tracks its due date. Status comes from
 * comparing DateTime.Now with DateEffectivee: a reached date means finished, otherwise the days
 * remaining are checked against the vaccine's NbreMois × 30 window, which both IsNotFinished and
 * GetColor use.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows;
using System.Windows.Media;

namespace DRARELIA.Model
{
    public class Vaccination
    {
        public int VaccinationId { get; set; }
        public DateTime DateEstimee { get; set; }
        public DateTime DateEffectivee { get; set; }
        public bool IsSelfManaged { get; set; }
        public int EnfantFk { get; set; }
        public int VaccinId { get; set; }
        public Vaccin Vaccin { get; set; }
        /// <summary>
        /// NotMapped keeps NomVaccin out of the database schema, so it is only set in memory.
        /// </summary>
        [NotMapped]
        public string NomVaccin { get; set; }
        /// <summary>
        /// False once DateEffectivee is reached. Before that, the days left, the negated count from
        /// IsNotFinishedAndLate, are compared with NbreMois times 30. Vaccin must be loaded, or
        /// this throws.
        /// </summary>
        public bool IsNotFinished
        {
            get
            {
                int result = DateTime.Compare(DateTime.Now, DateEffectivee);
                if (result >= 0)
                {
                    return false;
                }
                else
                {
                    return ( -IsNotFinishedAndLate() < Vaccin.NbreMois * 30);
                }

            }
        }
        public bool IsFinished
        {
            get
            {
                int result = DateTime.Compare(DateTime.Now, DateEffectivee);
                if (result >= 0)
                {
                    return true;
                }
                else
                { 
                    return false;
                }
            }
        }
        /// <summary>
        /// Whole days from DateEffectivee to now, positive once the date is past and negative
        /// before it; TimeSpan.Days truncates toward zero, so 10.5 days before the date gives -10.
        /// </summary>
        public int IsNotFinishedAndLate()
        {
            TimeSpan? diff = DateTime.Now - DateEffectivee;
            int nbJours = diff.Value.Days;
            return nbJours;
        }
        /// <summary>
        /// Chooses one of three brushes by the same tests as IsFinished and IsNotFinished; with
        /// NbreMois 2 the limit is 60 days, so 45 days left picks the middle brush and 90 days left
        /// the last.
        /// </summary>
        public SolidColorBrush GetColor()
        {
            int result = DateTime.Compare(DateTime.Now, DateEffectivee);
            if (result >= 0)
            {
                //effectué
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFC9FFE2")); ;
            }
            else
            {
                int IsNotFinishedAndLate = -this.IsNotFinishedAndLate() ;
                if (IsNotFinishedAndLate < Vaccin.NbreMois* 30)
                {

                    //en retard mais faisable 
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFF9C9"));
                }
                else
                {
                    //pas envisageable
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFC9C9"));
                }
            }
        }
    }
}
