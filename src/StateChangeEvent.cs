/*
 * Callback signature that passes the workflow's new State to listeners.
 */
namespace CymeRel
{
    public delegate void StateChangeEvent(State state);
}
