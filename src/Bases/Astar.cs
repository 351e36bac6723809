/*
 * Generates point lists for movement and formations on a 2D plane. findPath walks from a start
 * toward an end in equal steps whose length grows with the vertical part of the direction.
 * findParabola takes that straight path and pushes each point sideways by a parabolic offset from
 * getReviseDistances, storing a heading in z. GetVectorTroopMatrix places row centres along one
 * angle and lets GetRowMatrixVectors spread each row's points evenly along another. All methods
 * are static, keep no state and take angles and distances from Geometry.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Bases
{
    /// <summary>
    /// 插值算法，
    /// </summary>
    public class Astar
    {
        public Astar()
        {
        }
        /// <summary>
        /// 寻路 起点到终点线路，默认每次移动5个像素
        /// </summary>
        /// <param name="start_pos">Start position.</param>
        /// <param name="end_pos">End position.</param>
        public static List<Vector2> findPath(Vector2 start_pos, Vector2 end_pos, float stopDistance = 0, int speed = 5)
        {
            List<Vector2> path_list = new List<Vector2>();
            float curRadian = Geometry.getRadian(start_pos, end_pos);
            // Step length is speed × sqrt(1 + sin²θ) along the start-to-end direction, split here
            // into x and y parts.
            float _cos = Mathf.Cos(curRadian) * get3DSpeed(curRadian, speed);
            float _sin = Mathf.Sin(curRadian) * get3DSpeed(curRadian, speed);
            Vector2 pos = new Vector2();
            pos.x = start_pos.x;
            pos.y = start_pos.y;
            Vector2 poss = new Vector2();
            float _stopDistance;
            // The default stop radius is one speed. If start_pos is already within the radius, the
            // loop never runs and an empty list is returned.
            if (stopDistance == 0)
            {
                _stopDistance = speed;
            }
            else
            {
                _stopDistance = stopDistance;
            }
            while (Geometry.getDistance(pos, end_pos) > _stopDistance)
            {
                poss.x = pos.x;
                poss.y = pos.y;
                // Vector2 is a value type, so Add stores a copy, and reusing poss for later points
                // leaves earlier entries unchanged.
                path_list.Add(poss);
                pos.x += _cos;
                pos.y += _sin;
                float distance = Geometry.getDistance(pos, end_pos);
                // The second test catches a step that lands past end_pos, where distance starts
                // growing. Example in default mode: (0,0) to (20,0) at speed 5 records (0,0),
                // (5,0) and (10,0). The step to (15,0) lands within 5, so (20,0) is added in place
                // of (15,0).
                if (distance <= _stopDistance || distance > Geometry.getDistance(poss, end_pos))
                {
                    // The default mode snaps the last point to end_pos exactly, and the while test
                    // then ends the loop. A custom stopDistance keeps the stepped point instead
                    // and breaks, also when a step passed end_pos without entering the radius.
                    if (stopDistance == 0)
                    {
                        path_list.Add(end_pos);
                    }
                    else
                    {
                        poss.x = pos.x;
                        poss.y = pos.y;
                        path_list.Add(poss);
                        break;
                    }
                }
            }
            return path_list;
        }
        /// <summary>
        /// Gets the speed adjusted for the 3D view.
        /// </summary>
        /// <returns>The 3D speed.</returns>
        /// <param name="radian">Radian.</param>
        /// <param name="speed">Speed.</param>
        public static float get3DSpeed(float radian, int speed)
        {
            // For speed 5, radian 0 gives 5 and radian π/2 gives 5 × sqrt(2) ≈ 7.07, so vertical
            // moves take longer steps.
            return Mathf.Sqrt(1 + Mathf.Sin(radian) * Mathf.Sin(radian)) * speed;
        }

        /// <summary>
        /// 寻路 起点到终点抛物线.stopDistance 是以end_pos为中心
        /// </summary>
        /// <returns>The parabola.</returns>
        public static List<Vector3> findParabola(Vector2 start_pos, Vector2 end_pos, int speed = 20, int revise_offset = 0, int stopDistance = 0, bool checkInScreen = false, int margin = 0)
        {
            
            List<Vector2> path_list = new List<Vector2> ();
            float curRadian = Geometry.getRadian(start_pos, end_pos);
            float distance = Geometry.getDistance(start_pos, end_pos);
            float startToEndDegress = Geometry.getDegrees (start_pos, end_pos);

            // Perpendicular to the travel direction. Combined with flag below, the sideways offset
            // always has a non-negative y component, so the arc bulges toward +y whichever way the
            // path runs.
            float dir_degress = -90 +startToEndDegress;
            float cow_radian = Geometry.getRadianByDegress (dir_degress);

            float cos_angle = Mathf.Cos (curRadian);
            // Peak height of the arc: a fifth of the horizontal span, plus revise_offset.
            float revise_offset_x = Mathf.Abs(cos_angle * distance / 5) + revise_offset;

            List<Vector2> lines = findPath (start_pos, end_pos,0, speed);
            float half_distance = distance / 2;
            // Chosen so that the offset -x²/(2·value) + peak is zero at x = ±half_distance, so the
            // arc meets the chord at both ends.
            float value = half_distance * half_distance / (2 * revise_offset_x);
            // Offsets are sampled at steps of the raw speed, one per point of lines, and are
            // matched to those points by index i.
            List<float> revise_distances = getReviseDistances (-half_distance, speed, value, revise_offset_x);
            float flag = 1;
            if (startToEndDegress >= 0 && startToEndDegress < 90) {
                flag = -1;
            }
            if (startToEndDegress >= -90 && startToEndDegress < 0) {
                flag = -1;
            }
            Vector2 center_pos = new Vector2();
            Vector2 temp = new Vector2 ();
            temp.x = (start_pos.x + end_pos.x) / 2;
            temp.y = (start_pos.y + end_pos.y) / 2;
            // center_pos lies value away from the chord midpoint, on the side opposite the bulge.
            center_pos.x = temp.x - value * Mathf.Cos (cow_radian) * flag;
            center_pos.y = temp.y - value * Mathf.Sin (cow_radian) * flag;

            //设置角度
            List<Vector3> vects = new List<Vector3> ();
            for (int i = 0; i < lines.Count; i++)
            {
                Vector3 points = lines[i];
                // The last point is end_pos from findPath and stays unshifted, so the arc ends
                // exactly on the target.
                if(i != lines.Count - 1){
                    points.x += revise_distances[i] * Mathf.Cos(cow_radian) * flag;
                    points.y += revise_distances[i] * Mathf.Sin(cow_radian) * flag;
                }
                float degs = Geometry.getDegrees(points, center_pos);
                // z holds an angle in degrees: the direction from the point to center_pos, turned
                // by 90 × flag + 180.
                points.z = degs + 90 * flag + 180;
                // The Vector3 converts to Vector2 here, dropping z. Points nearer end_pos than
                // stopDistance are dropped; the default of 0 keeps all of them.
                if (Geometry.getDistance (points, end_pos) >= stopDistance) {
                    vects.Add (points);
                }
            }
            return vects;
        }


        /// <summary>
        /// 得到抛物线各点的偏移距离
        /// </summary>
        /// <param name="start_x">Start x.</param>
        /// <param name="speed">Speed.</param>
        public static List<float> getReviseDistances(float start_x, int speed, float p, float revise)
        {
            List<float> revice_distances = new List<float>();
            float x = start_x;
            // Example: start_x -10, speed 5, p 12.5 and revise 4 give x = -10, -5, 0, 5, 10 and
            // offsets 0, 3, 4, 3, 0. The final x can pass -start_x, which gives a negative offset.
            // A start_x of 0 returns an empty list.
            while(x < -start_x)
            {
                float value = -(x * x) / (2 * p) + revise;  
                revice_distances.Add(value);
                x += speed;
                if(x >= -start_x){
                    value = -(x * x) / (2 * p) + revise;  
                    revice_distances.Add(value);
                }
            }
            return revice_distances;
        }

        /// <summary>
        /// Returns row × cow points, row by row, starting with the row centred on start_vect.
        /// </summary>
        public static List<Vector2> GetVectorTroopMatrix(Vector2 start_vect, int row, int cow, int row_dis, int cow_dis, int degress)
        {
            // Rows advance along degress, row_dis apart. For a positive degress, each row's
            // columns run along 180 - degress; for example, 60 gives rows along 60 and columns
            // along 120. Otherwise they run along -(180 + degress): -60 gives -120.
            float cow_radian = Geometry.getRadianByDegress(degress);
            int boot_turn = 0;
            if (degress > 0)
            {
                boot_turn = 180 - degress;
            }
            else
            {
                boot_turn = -(180 + degress);
            }
            float row_distance_offset_x = Mathf.Cos(cow_radian) * row_dis;
            float row_distance_offset_y = Mathf.Sin(cow_radian) * row_dis;
            List<Vector2> matrix_list = new List<Vector2>();
            Vector2 position = new Vector2();
            for (int i = 0; i < row; i++)
            {
                // Each row centre lies i × row_dis from start_vect along degress. position is a
                // value type, so it is copied into each call.
                position.x = start_vect.x + i * row_distance_offset_x;
                position.y = start_vect.y + i * row_distance_offset_y;
                matrix_list.AddRange(GetRowMatrixVectors(position, cow, cow_dis, boot_turn));
            }
            return matrix_list;
        }
        public static List<Vector2> GetRowMatrixVectors(Vector2 vect, int cow, int cow_dis, int degress)
        {
            List<Vector2> vects = new List<Vector2>();
            // A single column is just the centre point, which also avoids dividing by cow - 1 = 0
            // below.
            if (cow == 1)
            {
                vects.Add(vect);
                return vects;
            }

            float distance = (cow - 1) * cow_dis;
            float cow_radian = Geometry.getRadianByDegress(degress);
            float row_distance_offset_x = Mathf.Cos(cow_radian) * distance / 2;
            float row_distance_offset_y = Mathf.Sin(cow_radian) * distance / 2;

            // pos1 and pos2 are (cow - 1) × cow_dis apart, centred on vect, and all cow points are
            // spread evenly between them, cow_dis apart. Example: cow 3, cow_dis 10, angle 0 and
            // vect (0,0) give (-10,0), (0,0), (10,0).
            Vector2 pos1 = new Vector2(vect.x - row_distance_offset_x, vect.y - row_distance_offset_y);
            Vector2 pos2 = new Vector2(vect.x + row_distance_offset_x, vect.y + row_distance_offset_y);

            float cow_distance_x = (pos2.x - pos1.x) / (cow - 1);
            float cow_distance_y = (pos2.y - pos1.y) / (cow - 1);
            vects.Add(pos1);
            // Adds only the interior points, so the row runs in order from pos1 to pos2.
            for (int i = 1; i <= cow - 2; i++)
            {
                Vector2 temp_vect = new Vector2();
                temp_vect.x = pos1.x + i * cow_distance_x;
                temp_vect.y = pos1.y + i * cow_distance_y;
                vects.Add(temp_vect);
            }
            vects.Add(pos2);
            return vects;
        }

    }
}
