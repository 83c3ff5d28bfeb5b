/*
 * Wraps a selectable item's numeric ID with equality, hashing and ordering built on that ID, so
 * items can be matched, kept in hashed collections and sorted; an extension turns a selection back
 * into a typed EntityID.
 */
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using System;

namespace MileLio.Entities
{
    public static class EntitySelectionDataExtenstion
    {
        public static EntityID<T> GetSelectionEntityID<T>(this EntitySelectionData<T> entity) where T : ISTEntity
        {
            // A null selection gives a null EntityID rather than throwing.
            return entity == null ? null : new EntityID<T>(entity.ID);
        }
    }

    public class EntitySelectionData<T> : EntitySelectionData, System.IComparable where T : ISTEntity
    {
        public long ID { get; set; }
        public bool IsMultiSelected { get; set; } // Has everything to do with the UI. Is used to store if the item is checked or not should a multiselection be made.

        public override bool Equals(object obj)
        {
            if (!(obj is EntitySelectionData<T>))
                return false;
            // An ID of 0 falls back to reference identity, so two distinct items with ID 0 are
            // never equal; GetHashCode follows the same rule so hashed collections stay
            // consistent.
            if (this.ID == 0)
                return Object.ReferenceEquals(obj, this);
            return this.ID == (obj as EntitySelectionData<T>).ID;
        }
        public override int GetHashCode()
        {
            if (ID != 0)
                return (int)ID;
            return base.GetHashCode();
        }
        public virtual EntitySelectionData<T> CreateSelectionDataFromEntity(T entity)
        {
            // Subclasses must override this, because the base version always throws.
            throw new NotImplementedException("No se paso el metodo 'CreateDataFromEntity' de la UI (selection window) --> pasarlo!");
        }
        public int CompareTo(object obj)
        {
            EntitySelectionData referencesSD = obj as EntitySelectionData;
            // A null or non-selection argument returns -1, which sorts this instance before it.
            if (referencesSD == null)
                return -1;
            return this.ID.CompareTo(referencesSD.ID);
        }
    }
}
