// Stand-in for the DisplayMetricsAndroid helper (Android's display metrics read through the Java
// bridge): the stand-in phone's display is the Screen's.
public static class DisplayMetricsAndroid
{
    public static int HeightPixels => UnityEngine.Screen.height;
    public static int WidthPixels => UnityEngine.Screen.width;
}
