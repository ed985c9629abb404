/*
 * Unity component that animates a drawing on the AltSDK2DrawingPaint component of the same
 * GameObject. Start registers Paint_onPaint with that component's onPaint and starts a timer
 * created with 15. Each tick moves m_Position by Point.One and invalidates the paint, so the
 * handler redraws the text at the new position. If there is no paint component, Start returns
 * early and nothing is hooked or animated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("AltSDK2/Unity UI/Examples/AltSDK2.Drawing Paint Demo")]
public class AltSDK2DrawingDemo : MonoBehaviour {
    private AltSDK2.Runtime.Timer m_Timer;
    private AltSDK2.Runtime.Drawing.Font m_Font;
    private AltSDK2.Runtime.Drawing.Point m_Position;

    private AltSDK2DrawingPaint Paint {
        get { return gameObject.GetComponent<AltSDK2DrawingPaint>(); }
    }

    protected void Start() {
        AltSDK2DrawingPaint paint = Paint;
        if (paint == null) return;

        paint.onPaint.AddListener(Paint_onPaint);
        m_Timer = new AltSDK2.Runtime.Timer(15);
        m_Timer.Tick += Timer_Tick;
        m_Timer.Start();
    }

    private void Timer_Tick(object sender, EventArgs e) {
        AltSDK2DrawingPaint paint = Paint;
        if (paint == null) return;

        m_Position += AltSDK2.Runtime.Drawing.Point.One;
        paint.Invalidate();
    }

    protected void Paint_onPaint(AltSDK2.Runtime.IGUI.PaintEventArgs e) {
        e.Graphics.Clear(AltSDK2.Runtime.Drawing.Color.LightBlue);
        // The font is created on the first paint and reused for every later one.
        if (m_Font == null) m_Font = new AltSDK2.Runtime.Drawing.Font("Arial", 26f);
        e.Graphics.DrawString("Hallo World!", m_Font, AltSDK2.Runtime.Drawing.Brushes.Yellow, (AltSDK2.Runtime.Drawing.PointF)m_Position);
        e.Graphics.DrawRectangle(AltSDK2.Runtime.Drawing.Color.Red, new AltSDK2.Runtime.Drawing.Rectangle(10, 20, 300, 200));
        e.Graphics.DrawLine(AltSDK2.Runtime.Drawing.Color.Blue, 30f, 40f, 100f, 150f);
    }
}
