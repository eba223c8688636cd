/*
 * Names graphic events; OnOpen is 0, the default, and None is 9.
 */
namespace Kernel.Messages
{
    public enum GraphicFunction { OnOpen, OnWhile, OnClose, MouseDown, MouseUp, MouseWhile, MouseRigthDown, MouseRigthUp, MouseDoubleClick, None }
}
