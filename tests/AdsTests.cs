// Issues 3 and 7: rewarded videos asked through the game's ad managers reach the callbacks given.
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AdsTests : EngineTest
    {
        [Fact]
        public void MyAdsManagerVideoResultComesBackFromTheActivityToTheStoredCallback()
        {
            MyAdsManager.sInstance = null;
            bool? result = null;
            MyAdsManager.Instance.playVideoAds(new GameObject("caller"), "", 0, ok => result = ok);
            Assert.NotNull(MyAdsManager.Instance.androidJavaObject);
            Assert.Null(result);
            Engine.Step();
            Assert.True(result);
        }
    }
}
