using UnityEngine;
using Vectrosity;

/// <summary>
/// Draws a line between two circles in 3D, one circle around each endpoint.
/// </summary>
public class VectorSourceDestinationDrawer {
    VectorLine line;
    VectorLine circleSource;
    VectorLine circleTarget;

    public VectorSourceDestinationDrawer(Color color) {
        // Starts hidden with two points; updateAndDraw overwrites both before every draw.
        line = VectorLine.SetLine3D(color, Vector3.zero, Vector3.zero);
        line.lineWidth = Consts.DEFAULT_LINE_WIDTH;
        line.active = false;

        // A closed circle of n segments needs n+1 points, the last one repeating the first.
        circleSource = VectorLine.SetLine3D(color, new Vector3[Consts.DEFAULT_CIRCLE_SEGMENTS + 1]);
        circleSource.lineWidth = Consts.DEFAULT_LINE_WIDTH;
        // Circles are built at the origin in the XZ plane and moved by their transforms, so the
        // points never change.
        circleSource.MakeCircle(Vector3.zero, Vector3.up, Consts.DEFAULT_CIRCLE_RADIUS, Consts.DEFAULT_CIRCLE_SEGMENTS);
        circleSource.active = false;

        circleTarget = VectorLine.SetLine3D(color, new Vector3[Consts.DEFAULT_CIRCLE_SEGMENTS + 1]);
        circleTarget.lineWidth = Consts.DEFAULT_LINE_WIDTH;
        circleTarget.MakeCircle(Vector3.zero, Vector3.up, Consts.DEFAULT_CIRCLE_RADIUS, Consts.DEFAULT_CIRCLE_SEGMENTS);
        circleTarget.active = false;
    }

    public void updateAndDraw(Vector3 begin, Vector3 end) {
        line.active = true;
        circleSource.active = true;
        circleTarget.active = true;
        // Shortens the line by the circle radius at both ends so it stops at each circle's edge.
        // When begin equals end, normalized gives zero and the line has no length.
        Vector3 directionToSlide = ((begin - end).normalized) * Consts.DEFAULT_CIRCLE_RADIUS;
        line.points3[0] = begin - directionToSlide;
        line.points3[1] = end + directionToSlide;
        line.Draw3D();
        circleSource.vectorObject.transform.position = begin;
        circleSource.Draw3D();
        circleTarget.vectorObject.transform.position = end;
        circleTarget.Draw3D();
    }

    public void hide() {
        line.active = false;
        circleSource.active = false;
        circleTarget.active = false;
    }

    /// <summary>
    /// The lines can't be used after this; a new drawer is needed.
    /// </summary>
    public void clear() {
        VectorLine.Destroy(ref line);
        VectorLine.Destroy(ref circleSource);
        VectorLine.Destroy(ref circleTarget);
    }

    public Vector3 zeroCoordinateY(Vector3 vector) {
        return new Vector3(vector.x, 0, vector.z);
    }

}
