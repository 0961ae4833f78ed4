/*
 * A demo button handler that opens the chest room by asking the RVWrapper singleton to show
 * "ChestRoom".
 */
using UnityEngine;
using TalraTia.Tech.RVModules;

namespace TalraTia.Tech.ChestRoom
{
    public class Demo_ChestRoomButton : MonoBehaviour
    {
        public void Start()
        {
        }

        public void ShowChestRoom()
        {
            SingletonMB<RVWrapper>.Instance.Show("ChestRoom");
        }
    }
}
