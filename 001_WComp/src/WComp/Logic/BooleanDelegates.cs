/*
 * Boolean handler signature for the logic beans' output events, a type separate from the
 * BasicBeans one.
 */
namespace WComp.Logic
{
    public delegate void BoolValueEventHandler (bool val);

}
