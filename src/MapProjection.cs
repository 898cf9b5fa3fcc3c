/*
 * Converts (longitude, latitude) degrees to Mercator positions in tile units for a tile scale and
 * zoom level, and back, with (0, 0) at the equator on the prime meridian and y growing northward.
 */
using UnityEngine;
using System;

public class MapProjection
{
    private UnityEngine.Vector2 pixelGlobeCenter;
    private double pixelTileSize = 256.0;// scale 2 = 512 * scale
    private double xPixelsToDegreesRatio;
    private double yPixelsToRadiansRatio;
    private double degreesToRadiansRatio = 180.0 / Math.PI;
    private double radiansToDegreesRatio = Math.PI / 180.0;
    private double pixelGlobeSize;
    private double pixelPerTile;

    public MapProjection(int scale, double zoomLevel)
    {
        pixelPerTile = pixelTileSize * scale;
        // E.g. scale 1 at zoom 0 gives a 256-pixel globe, zoom 3 a 2048-pixel one.
        pixelGlobeSize = pixelPerTile * Math.Pow (2, zoomLevel);
        xPixelsToDegreesRatio = pixelGlobeSize / 360.0;
        yPixelsToRadiansRatio = pixelGlobeSize / (2 * Math.PI);
    }

    public Vector2 CoordinatesToPixel(Vector2 coordinates)
    {
        float lon = coordinates.x;
        float lat = coordinates.y;
        // Rounded to whole pixels before tile division; e.g. scale 1, zoom 0, longitude 180 gives
        // round(128)/256 = 0.5.
        double x = Math.Round(lon * xPixelsToDegreesRatio)/pixelPerTile;
        // Clamping keeps the logarithm finite; latitudes beyond about ±89.19° all map to one y.
        double siny = Math.Min(Math.Max(Math.Sin(lat * radiansToDegreesRatio), -0.9999), 0.9999);                  
        double y = Math.Round(0.5 * Math.Log((1 + siny) / (1 - siny)) * yPixelsToRadiansRatio)/pixelPerTile;  
        return new Vector2( Convert.ToSingle(x), Convert.ToSingle(y));
    }

    public Vector2 PixelToCoordinates(Vector2 pixel)
    {
        double Lon = (pixel.x * pixelPerTile) / xPixelsToDegreesRatio;
        double Lat = (2 * Math.Atan(Math.Exp((-pixel.y*pixelPerTile) / -yPixelsToRadiansRatio)) - Math.PI / 2) * degreesToRadiansRatio;
        return new Vector2(Convert.ToSingle(Lon), Convert.ToSingle(Lat));
    }
}
