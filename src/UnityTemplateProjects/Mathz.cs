/*
 * Returns the point on the segment from line_start to line_end that is closest to point.
 */
using UnityEngine;

namespace UnityTemplateProjects
{
    public static class Mathz
    {
        public static Vector3 GetClosestPointOnFiniteLine(Vector3 point, Vector3 line_start, Vector3 line_end)
        {
            Vector3 line_direction = line_end - line_start;

            float line_length = line_direction.magnitude;
            line_direction.Normalize();

            // The projection is clamped to [0, length], so points past either end snap to that
            // end. For example, a segment (0,0,0)–(10,0,0) and point (12,3,0) give a dot of 12,
            // clamped to 10, which returns (10,0,0). For a zero-length segment the direction
            // normalizes to zero and line_start is returned.
            float project_length = Mathf.Clamp(Vector3.Dot(point - line_start, line_direction), 0f, line_length);
            return line_start + line_direction * project_length;
        }
    }
}
