// Stand-in for the publisher's SDK entry point (global DalmevanSauce): plain, no ads server, no
// store. The no-ads purchase is never owned here, so IsPremium answers false.
public static class DalmevanSauce
{
    public static bool IsPremium() => false;
}
