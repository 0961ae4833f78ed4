/*
 * A coin spawner whose Start does nothing and which scales each spawned coin to five times unit
 * size.
 */
using UnityEngine;


namespace TalroDor.Internal
{
    public class Coin3DSpawnable : Spawnable<Coin3D>
    {
        protected override void Start()
        {

        }

        public override Coin3D Spawn(Vector3 localPosition)
        {
            Coin3D moneyObj = base.Spawn(localPosition);
            moneyObj.transform.localScale = 5f * Vector3.one;
            return moneyObj;
        }
    }
}
