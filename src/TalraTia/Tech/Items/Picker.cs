/*
 * Adds a fixed value to the assigned currency each time Pick is called.
 */
using UnityEngine;

namespace TalraTia.Tech.Items
{
    public class Picker : MonoBehaviour
    {
        public Currency currency;
        public double value;

        public void Pick()
        {
            currency.Add(value);
        }
    }
}
