/*
 * Runs a weighted bonus roulette while gameplay is frozen. The order of calls is Initialize, then
 * Show, then UpdateInput. Initialize builds one item per configured bonus and sums their weights.
 * Show loads fresh data into the items and sets the time scale to zero. The first touch that
 * begins starts one roll. The roll picks the winner by weight, jumps the marker across random
 * items with growing pauses measured in unscaled time, and selects the winner. After 2.5 seconds
 * it hides the roulette and restores the time scale.
 */
using System.Collections;

using UnityEngine;

public class UIBonusRoulette : MonoBehaviour
{
    public UIBonusItem itemPrefab;
    public Transform itemParent;
    public Transform marker;

    protected LevelManager _manager;
    protected UIBonusItem[] _items;
    protected float _total;

    protected bool _rolled;

    public bool shown { get { return gameObject.activeSelf; } }

    public void Initialize(LevelManager m)
    {
        _manager = m;
        _items = new UIBonusItem[_manager.bonusSettings.items.Length];
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i] = Instantiate(itemPrefab);
            Transform cachedTransform = _items[i].transform;
            // Passing false keeps the prefab's local layout instead of its world position. The z
            // reset then flattens each item onto the parent's plane.
            cachedTransform.SetParent(itemParent, false);
            Vector3 localPosition = cachedTransform.localPosition;
            localPosition.z = 0;
            cachedTransform.localPosition = localPosition;

            _total += _manager.bonusSettings.items[i].weight;
        }

        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);

        marker.gameObject.SetActive(false);

        // The data array must not be longer than the items built in Initialize, or the index below
        // goes out of range.
        BonusItemData[] data = _manager.bonusSettings.GetData(_manager);
        for (int i = 0; i < data.Length; i++)
        {
            _items[i].SetData(data[i]);
        }

        // With the time scale at zero, the roll's waits use unscaledDeltaTime, which keeps
        // advancing.
        Time.timeScale = 0;

        _rolled = false;
    }

    public void UpdateInput()
    {
        // Only one roll happens per Show. Show resets this flag.
        if (_rolled)
        {
            return;
        }

        if (InputManager.inputs[0].inputPhase != InputPhase.BEGAN)
        {
            return;
        }

        _rolled = true;
        StartCoroutine(DoRoll());
    }

    protected IEnumerator DoRoll()
    {
        marker.gameObject.SetActive(true);

        float time = 0;

        // Walks down the weights until the roll runs out. For example, with weights 1 and 3 the
        // total is 4. A roll of 2.5 leaves 1.5 after item 0 and -0.5 after item 1, so item 1 wins.
        float roll = UnityEngine.Random.Range(0, _total);
        int ind = 0;
        for (int i = 0; i < _manager.bonusSettings.items.Length; i++)
        {
            roll -= _manager.bonusSettings.items[i].weight;
            if (roll <= 0)
            {
                ind = i;
                break;
            }
        }

        // Step i waits 0.025*i seconds: none at step 0 and 0.35 s at step 14. That is about 2.6 s
        // of flicker in all, slowing down toward the end.
        float wait = 0.025f;
        for (int i = 0; i < 15; i++)
        {
            // These spots are cosmetic. They may repeat and need not include the winner.
            int spot = UnityEngine.Random.Range(0, _items.Length);
            _items[spot].PlaceMarker(marker);

            time = 0;
            while (time < (wait * i))
            {
                time += Time.unscaledDeltaTime;
                yield return 0;
            }
        }

        _items[ind].PlaceMarker(marker);
        _items[ind].Select(_manager);

        time = 0;
        while (time < 2.5f)
        {
            time += Time.unscaledDeltaTime;
            yield return 0;
        }

        gameObject.SetActive(false);
        Time.timeScale = 1;
    }
}
