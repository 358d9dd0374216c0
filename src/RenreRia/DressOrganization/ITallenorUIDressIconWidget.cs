/*
 * Contract for a dress icon widget bound to TallenorDressIconCategoryItemData, with settable
 * Selected and IsNew flags held as separate states.
 */
using UnityEngine;

namespace RenreRia.DressOrganization
{
    public interface ITallenorUIDressIconWidget
    {
        TallenorDressIconCategoryItemData ItemData {
            get;
            set;
        }
        
        bool Selected {
            get;
            set;
        }

        bool IsNew {
            get;
            set;
        }
    }
}
