/*
 * Holds one park toy type, Park_BalloonCheck, at value 0.
 */
using Boomlagoon.JSON;

public enum ParkToyItemType
{
    Park_BalloonCheck = 0,   
}
