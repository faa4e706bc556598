/*
 * Supplies fixed colours through static methods: five accent colours at the top level, plus Night
 * and Day palettes that share the same nine method names, so a caller picks a theme and asks for a
 * role by the same name in either. Every call builds a new Color from 0–255 channel values divided
 * by 255 into Unity's 0–1 range, and the three-argument constructor leaves alpha at 1.
 */
using UnityEngine;

public static class ColorExten
{
    public static Color ToggleOn()
    {
        // Example: 50 / 255 ≈ 0.196, so this is full red with green and blue at about a fifth.
        return new Color(1.0f, 50.0f / 255.0f, 50.0f / 255.0f);
    }
    public static Color Red()
    {
        return new Color(1.0f, 68.0f / 255.0f, 33.0f / 255.0f);
    }
    public static Color Yellow()
    {
        return new Color(1.0f, 199.0f / 255.0f, 2.0f / 255.0f);
    }
    public static Color Blue()
    {
        return new Color(15.0f / 255.0f, 139.0f / 255.0f, 1.0f);
    }
    public static Color Green()
    {
        return new Color(25.0f / 255.0f, 161.0f / 255.0f, 95.0f / 255.0f);
    }

    /// <summary>
    /// Dark theme: near-black background at 20 of 255 against near-white image and text at 250 of
    /// 255.
    /// </summary>
    public static class Night
    {
        public static Color Background()
        {
            return new Color(20.0f / 255.0f, 20.0f / 255.0f, 20.0f / 255.0f);
        }
        public static Color Image()
        {
            return new Color(250.0f / 255.0f, 250.0f / 255.0f, 250.0f / 255.0f);
        }
        public static Color Cube()
        {
            return new Color(1.0f, 1.0f, 1.0f);
        }
        public static Color Reverse()
        {
            // Each palette's Reverse is the opposite of its Cube colour: black here, white in Day.
            return new Color(0f, 0f, 0f);
        }
        public static Color Text()
        {
            return new Color(250.0f / 255.0f, 250.0f / 255.0f, 250.0f / 255.0f);
        }
        public static Color Getter()
        {
            return new Color(0.0f, 180.0f / 255.0f, 25.0f / 255.0f);
        }
        public static Color Find()
        {
            return new Color(50.0f / 255.0f, 150.0f / 255.0f, 200.0f / 255.0f);
        }
        public static Color Cup()
        {
            return new Color(1.0f, 230.0f / 255.0f, 0.0f / 255.0f);
        }
        public static Color HexCell()
        {
            return new Color(225.0f / 255.0f, 225.0f / 255.0f, 225.0f / 255.0f);
        }
    }
    /// <summary>
    /// Light theme, mirroring Night: near-white background at 245, with image, text and hex cell
    /// all at dark grey 50.
    /// </summary>
    public static class Day
    {
        public static Color Background()
        {
            return new Color(245.0f / 255.0f, 245.0f / 255.0f, 245.0f / 255.0f);
        }
        public static Color Image()
        {
            return new Color(50.0f / 255.0f, 50.0f / 255.0f, 50.0f / 255.0f);
        }
        public static Color Cube()
        {
            return new Color(0.0f, 0.0f, 0.0f);
        }
        public static Color Reverse()
        {
            return new Color(1f, 1f, 1f);
        }
        public static Color Text()
        {
            return new Color(50.0f / 255.0f, 50.0f / 255.0f, 50.0f / 255.0f);
        }
        public static Color Getter()
        {
            // Getter is the same green in both palettes.
            return new Color(0.0f, 180.0f / 255.0f, 25.0f / 255.0f);
        }
        public static Color Find()
        {
            return new Color(0.0f, 100.0f / 255.0f, 220.0f / 255.0f);
        }
        public static Color Cup()
        {
            return new Color(240.0f / 255.0f, 180.0f / 255.0f, 0.0f);
        }
        public static Color HexCell()
        {
            return new Color(50.0f / 255.0f, 50.0f / 255.0f, 50.0f / 255.0f);
        }
    }
}
