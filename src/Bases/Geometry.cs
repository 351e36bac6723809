using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 几何科学家
/// </summary>
namespace Bases
{
    public class Geometry
    {
        public Geometry () 
        {
        }
        /// <summary>
        /// 通过p1  p2 计算方向角度
        /// </summary>
        /// <returns>The degrees.</returns>
        /// <param name="p1">P1.</param>
        /// <param name="p2">P2.</param>
        public static float getDegrees(Vector2 p1, Vector2 p2)
        {
            // Result runs from -180 to 180, measured from +x toward +y; two equal points give 0.
            return getRadian (p1,p2) / Mathf.PI * 180;
        }
        /// <summary>
        /// Gets the radian. 得到两点弧度
        /// </summary>
        /// <returns>The radian.</returns>
        /// <param name="p1">P1.</param>
        /// <param name="p2">P2.</param>
        public static float getRadian(Vector2 p1, Vector2 p2)
        {
            float dx = p2.x - p1.x;
            float dy = p2.y - p1.y;
            return Mathf.Atan2(dy, dx);
        }
        /// <summary>
        /// 得到角度的弧度
        /// </summary>
        /// <returns>The radian by degress.</returns>
        /// <param name="angle">Angle.</param>
        public static float getRadianByDegress(float angle)
        {
            return angle * Mathf.PI / 180;
        }
        /// <summary>
        /// 两点的距离
        /// </summary>
        /// <returns>The distance.</returns>
        /// <param name="p1">P1.</param>
        /// <param name="p2">P2.</param>
        public static float getDistance(Vector2 p1, Vector2 p2)
        {
            return Mathf.Sqrt((p2.x - p1.x) * (p2.x - p1.x) + (p2.y - p1.y) * (p2.y - p1.y));
        }
        public static float get3DDistance(Vector2 p1, Vector2 p2)
        {
            float distance = getDistance(p1, p2);
            float curRadian = getRadian(p1, p2);
            // Stretches the distance by sqrt(1 + sin²) of the heading. Horizontal travel is
            // unchanged and vertical travel grows by about 1.414, so 10 straight up gives 14.14.
            // This matches Astar.get3DSpeed.
            return Mathf.Sqrt( 1 + Mathf.Sin(curRadian) * Mathf.Sin(curRadian)) * distance;
        }

        /// <summary>
        /// 计算抛物线
        /// </summary>
        /// <returns>The parabola vertex.</returns>
        /// <param name="start_pos">Start position.</param>
        /// <param name="end_pos">End position.</param>
        /// <param name="speed">Speed.</param>
        public static List<Vector2> getParabolaVertex(Vector2 start_pos, Vector2 end_pos, int speed = 20)
        {
            List<Vector2> vertexs = new List<Vector2>();
            //start 到 end的弧度
            float startToEndRadian = getRadian(start_pos, end_pos);
            //得到start到end的距离
            float distances = getDistance(start_pos, end_pos);
            float startToEndDegress = getDegrees(start_pos, end_pos) ;

            // Perpendicular to the travel direction, turned 90 degrees clockwise.
            float dir_degress = -90 + startToEndDegress;
            //抛物线的角度
            float cow_radian = getRadianByDegress(dir_degress);

            // With p = h²/(2r), where h is half the distance and r the peak offset, the offsets
            // -x²/(2p) + r are r at the midpoint and 0 at both ends. Example: 200 units along x
            // gives r = 20 and p = 250.
            float cos_angle = Mathf.Cos (startToEndRadian);
            //根据角度变化所产生的x
            float revise_offset = Mathf.Abs(cos_angle * distances / 10);

            //插值计算
            List<Vector2> lines = Astar.findPath (start_pos, end_pos, 0, speed);

            //得到距离的一半
            float half_distance = distances / 2;
            //根据3角形APB等腰直角3角形，得到底边高度，弧底，
            float value = half_distance * half_distance / (2 * revise_offset);
            // 该得到所有点偏移点
            List<float> revise_distances = getReviseDistances (-half_distance, speed, value, revise_offset);

            // Together the two tests give flag -1 for headings in [-90, 90). Either way the offset
            // vector then has a non-negative y, so the arc always bulges toward +y: heading 0 and
            // heading 180 both give (0, 1).
            float flag = 1;
            if (startToEndDegress >= 0 && startToEndDegress < 90) {
                flag = -1;
            }


            if (startToEndDegress >= -90 && startToEndDegress < 0) {
                flag = -1;
            }

            List<Vector2> middle_vertexs = new List<Vector2>();
            // Point i takes the i-th offset, so the offset list must hold at least lines.Count
            // entries.
            for (int i = 0; i < lines.Count; i++)
            {
                Vector2 points = lines[i];
                points.x += revise_distances[i] * Mathf.Cos(cow_radian) * flag;
                points.y += revise_distances[i] * Mathf.Sin(cow_radian) * flag;
                middle_vertexs.Add(points);
            }
            return middle_vertexs;
        }

        /// <summary>
        /// 得到各点的偏移距离
        /// </summary>
        /// <returns>偏移距离 = -x * x / (2 * p) + revise</returns>
        /// <param name="start_x">Start x.</param>
        /// <param name="speed">Speed.</param>
        public static List<float> getReviseDistances(float start_x, int speed, float p, float revise)
        {
            List<float> reviseDistances = new List<float>();
            // Samples from start_x in steps of speed. The last sample is the first x at or past
            // -start_x, which can overshoot and give a negative offset. Example: start_x -100 with
            // speed 30 samples -100 to 80, then 110. speed must be positive or the loop never
            // ends, and a start_x of 0 or more returns an empty list.
            float x = start_x;
            while(x < -start_x)
            {
                float value = -(x * x) / (2 * p) + revise;
                reviseDistances.Add(value);
                x += speed;
                if(x >= -start_x){
                    value = -(x * x) / (2 * p) + revise;
                    reviseDistances.Add(value);
                }
            }
            return reviseDistances;
        }

        /// <summary>
        /// Gets the intersection of the line through p_online and the line through p_out.
        /// </summary>
        /// <returns>The intersection.</returns>
        /// <param name="p_online">Point on line.</param>
        /// <param name="degress">Degress.</param>
        /// <param name="p_out">Out p.</param>
        public static Vector2 GetIntersection(Vector2 p_online, float degress, Vector2 p_out)
        {
            //角度转换成斜率
            float a = Mathf.Tan(Mathf.PI * degress / 180);
            float b = Mathf.Tan(Mathf.PI * (180 - degress) / 180);
            // y = ax + b
            float c = p_online.y - p_online.x * Mathf.Tan(Mathf.PI * degress / 180);
            float d = p_out.y - p_out.x * Mathf.Tan(Mathf.PI * (180 - degress) / 180);
            Vector2 vect = new Vector2();
            // The second line has slope tan(180 - degress) = -a, so this is (d - c) / (2a).
            // Example: degress 45, p_online (0,0) and p_out (2,0) give (1,1).
            vect.x = (d - c) / (Mathf.Tan(Mathf.PI * degress / 180) - Mathf.Tan(Mathf.PI * (180 - degress) / 180));
            vect.y = Mathf.Tan(Mathf.PI * degress / 180) * vect.x + c;
            return vect;
        }

        /// <summary>
        /// Gets the point distance to line.
        /// </summary>
        /// <returns>The point distance to line.</returns>
        /// <param name="start_x">Start x.</param>
        /// <param name="end_y">End y.</param>
        /// <param name="degress">Degress.</param>
        /// <param name="p_out">P out.</param>
        public static float GetPointDistanceToLine(Vector2 start_x, Vector2 end_y, float degress, Vector2 p_out)
        {
            //计算交点
            Vector2 vect = GetIntersection(start_x, degress, p_out);
            //得到开始距离和
            float distance = Geometry.getDistance(start_x, end_y);
            float distance1 = Geometry.getDistance(start_x, vect);
            float distance2 = Geometry.getDistance(end_y, vect);

            // 1000 signals that the intersection lies outside the segment between start_x and
            // end_y.
            if (distance1 > distance || distance2 > distance)
            {
                return 1000;
            }
            // Measured along the mirrored-slope line through p_out, not along the perpendicular.
            float dis = getDistance(p_out, vect);
            return dis;
        }

    }
}
