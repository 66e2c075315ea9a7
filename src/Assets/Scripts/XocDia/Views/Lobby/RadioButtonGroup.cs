/*
 * Keeps a set of checkable buttons mutually exclusive. Each button reports its check changes to
 * one handler. That handler unchecks and re-enables every other button, disables the checked one
 * so it cannot be toggled off, and forwards the id to OnCheckChange.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.XocDia.Views.Lobby
{
    public class RadioButtonGroup : MonoBehaviour
    {
        public UnityAction<int> OnCheckChange;
        public List<CheckableButton> radios;

        public virtual void Awake()
        {
            foreach (CheckableButton item in radios)
            {
                item.OnCheckChange += OnItemCheckedChange;
            }

            // Selects the first radio at startup, so radios must hold at least one item or the
            // index access throws.
            OnItemCheckedChange(true, radios[0].id);
        }

        private void OnItemCheckedChange(bool enable, int id)
        {
            // Unchecks are ignored, so only a newly checked button changes the group.
            if (enable)
            {
                foreach (CheckableButton item in radios)
                {
                    if (item.id != id)
                    {
                        item.SetEnable(true);
                        item.SetChecked(false);
                    }
                    else
                    {
                        item.SetEnable(false);
                    }
                }

                if (OnCheckChange != null)
                {
                    OnCheckChange(id);
                }
            }
        }
    }
}
