/*
 * Shows the current energy, optionally as energy/max, and the recharge countdown. The countdown
 * updates every frame while energy is not full. The count text, and the "FULL" label, change only
 * when the energy value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEnergyDisplay : MonoBehaviour
{
    public UIDateTime rechargeTime;
    public Text energyDisplay;

    public bool showMaxEnergy;

    protected EnergySystem _energySystem;
    protected int _previousEnergy;

    public void Initialize(EnergySystem e)
    {
        _energySystem = e;
        // Starting at -1, which no energy count can equal, forces the first Update to write the
        // text.
        _previousEnergy = -1;
    }

    void Update()
    {
        if (_energySystem == null)
            return;

        if (!_energySystem.energyFull)
        {
            rechargeTime.UpdateTime(_energySystem.rechargeTimer);
        }

        if (_previousEnergy == _energySystem.energy)
            return;

        _previousEnergy = _energySystem.energy;
        // When energy becomes full, the countdown stops updating and "FULL" replaces it.
        if (_energySystem.energyFull)
        {
            rechargeTime.SetText(Language.Get("FULL"));
        }

        if (showMaxEnergy)
        {
            energyDisplay.text = _energySystem.energy + "/" + _energySystem.maxEnergy;
        }
        else
        {
            energyDisplay.text = _energySystem.energy.ToString();
        }
    }
}
