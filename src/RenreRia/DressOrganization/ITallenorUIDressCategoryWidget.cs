/*
 * Contract for a dress category widget: its bound TallenorUIDressCategoryData and a read-write
 * selected flag.
 */
using UnityEngine;

namespace RenreRia.DressOrganization
{
    public interface ITallenorUIDressCategoryWidget
    {
        TallenorUIDressCategoryData ItemData {
            get;
            set;
        }

        bool Selected {
            get;
            set;
        }
    }
}
