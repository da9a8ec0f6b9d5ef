/*
 * Keeps, for one gesture type (Geste) tied to one task flag (TacheAEffectuer), a collection of
 * view models built from equipment items, and keeps a separate equipment list in line with task
 * selection. Init fills the collection from items whose TypeGeste equals Geste. AddGesteIfHasTache
 * adds one item to a list when the task flag matches and the gesture is absent.
 * AddGesteIfSelectedOrReset first strips this gesture from the list, then either clears the
 * collection or re-adds the item through AddGesteIfHasTache.
 */
using System;
using belvaRix.Contracts.Enum;
using belvaRix.Contracts.Interfaces.FicheComptage.Model;
using dralaVia.Mobile.Core.ViewModels;
using dralaVia.Mobile.Models;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace dralaVia.Mobile.ViewModels.FicheComptage
{
    public class GesteElectro<T,TU> : ViewModelBase
        where TU : T, new()
    {
        private Collection<T> _collection;

        public Collection<T> Collection
        {
            get => _collection;
            private set
            {
                if (Equals(_collection, value))
                {
                    return;
                }

                _collection = value;
                OnPropertyChanged();
            }
        }

        public TypeTachesAEffectuer TacheAEffectuer { get; }

        public TypeGeste Geste { get; }

        public GesteElectro(TypeTachesAEffectuer tacheAEffectuer, TypeGeste geste)
        {
            TacheAEffectuer = tacheAEffectuer;
            Geste = geste;
        }

        public void Init<TV>(IEnumerable<TV> equipements, Func<TV, TU> createVm)
            where TV  : IHaveGeste
        {
            // The collection is replaced before filtering, so a null or non-matching input leaves
            // it empty rather than null or still holding old entries.
            Collection = new Collection<T>();
            var filteredEquipements = equipements?.Where(a => a.TypeGeste == Geste).ToArray();
            if (filteredEquipements == null || !filteredEquipements.Any())
            {
                return;
            }

            foreach (var equipement in filteredEquipements)
            {
                Collection.Add(createVm.Invoke(equipement));
            }
        }

        public void AddGesteIfHasTache<TV>(ICollection<TV> equipements, TV equipement, TypeTachesAEffectuer typeTachesFlag)
            where TV : IHaveGeste
        {
            // Bitwise test that passes when typeTachesFlag shares at least one set bit with
            // TacheAEffectuer, so a combined flag value that includes this task counts as a match.
            if ((typeTachesFlag & TacheAEffectuer) == 0)
            {
                return;
            }

            // At most one item per gesture is added; an existing one blocks the add.
            if (equipements.Any(a => a.TypeGeste == Geste))
            {
                return;
            }

            equipements.Add(equipement);
        }

        public void AddGesteIfSelectedOrReset<TV>(IEnumerable<TacheViewModelBase> taskList, List<TV> equipements, TV equipement,
            TypeTachesAEffectuer typeTachesFlag)
            where TV : IHaveGeste
        {
            // Removal comes first so that even the early returns below leave the list without this
            // gesture.
            equipements?.RemoveAll(a => a.TypeGeste == Geste);
            if (Collection == null || !Collection.Any())
            {
                return;
            }

            if (!taskList.Any(a => a.TypeTache == TacheAEffectuer && a.IsSelected))
            {
                Collection = new Collection<T>();
                return;
            }

            if (equipements == null)
            {
                equipements = new List<TV>();
            }

            AddGesteIfHasTache(equipements, equipement, typeTachesFlag);
        }
    }
}
