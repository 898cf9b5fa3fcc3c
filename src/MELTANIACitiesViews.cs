/*
 * Lists the elements of the cities map screens; the local variant matches MPMapView's list, and
 * the other swaps the zoom buttons for the SP map element.
 */
using UnityEngine;

class MELTANIACitiesView
{
  public static string[] view =
  {
    "Top Border Element",
    "Menu",
    "MP Map Title Element",
    "Courts Filter Buttons Element",   
    "SP Map Element"
  };	
}

class MELTANIACitiesLocalView
{
  public static string[] view =
  {
    "Top Border Element",
    "Menu",
    "MP Map Title Element",
    "Zoom Buttons Element",  
    "Courts Filter Buttons Element"
  };	
}
