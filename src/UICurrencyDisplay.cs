/*
 * Shows a currency amount that counts toward its current value through a Counter. The text is
 * rewritten only on frames where Counter.Update returns true.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICurrencyDisplay : MonoBehaviour
{
    public Text currencyCount;

    protected Currency _currency;
    protected Counter _counter;

    public void Initialize(Currency c)
    {
        _currency = c;
        _counter = new Counter(.5f);
        _counter.count = _currency.amount;

        // The cast truncates the counter's fractional value, so the text shows whole units.
        currencyCount.text = ((int)_counter.count).ToString();
    }

    void Update()
    {
        // Nothing happens until Initialize has supplied a currency.
        if (_currency == null)
            return;

        _counter.target = _currency.amount;
        if (!_counter.Update())
            return;

        currencyCount.text = ((int)_counter.count).ToString();
    }
}
