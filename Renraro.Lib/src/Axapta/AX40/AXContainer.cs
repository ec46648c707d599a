/*
 * Wraps a connector container object and reads its Count property and its items by name through
 * AnyClass.
 */
using System;


namespace Renraro.Axapta.AX40
{
  public class AXContainer
  {
    AnyClass container2;


    public AXContainer( object ax40ContainerInstance )
    {
      container2 = new AnyClass( ax40ContainerInstance );
    }


    public Int32 Count
    {
      get { return (Int32)container2["Count"]; }
    }


    /// <summary>
    /// The index is passed on unchanged. ConvertContainerToArray calls this with 1-based indexes.
    /// </summary>
    public object get_Item( Int32 index )
    { return container2.Invoke( "get_Item", index ); }

  } // AXContainer
} // Renraro.Axapta.AX40
