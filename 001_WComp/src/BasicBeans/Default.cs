/*
 * Delegate signatures for events carrying a bool, nothing, a string or variadic arguments.
 */
namespace BasicBeans
{
public delegate void BOOL(bool ok);

public delegate void VOID();
public delegate object Generic (params object[] o);

public delegate void STRING (string ok);
}
