// Stand-in for the SharpCircuit circuit solver library: a small working solver (modified nodal analysis) for the elements the circuit engine builds.
using System;
using System.Collections.Generic;

namespace SharpCircuit
{
    /// <summary>One terminal of an element: what Circuit.Connect joins.</summary>
    public class Lead
    {
        public CircuitElement elm { get; }
        public int ndx { get; }
        internal int point;     // junction, from the connections
        internal int node;      // solver node, 0 is ground

        internal Lead(CircuitElement elm, int ndx) { this.elm = elm; this.ndx = ndx; }
    }

    /// <summary>
    /// A circuit: elements, their connections, and the solution of the last tick. Each tick solves
    /// the DC operating point by modified nodal analysis (node voltages plus one current per voltage
    /// source, dense Gaussian elimination), repeating while a diode changes between on and off.
    /// The junctions (what the connections join) are worked out again after needAnalyze, or after an
    /// element or a connection is added or a switch moves. A part of the circuit with no path to
    /// ground is referred to its lowest node, which then reads 0 V. Wires and closed switches are
    /// ideal: a closed loop of them, or of them and voltage sources, carries no current in the wire
    /// that closes it, and a voltage source shorted by them cannot be solved: the tick then sets
    /// error, and every voltage and current reads 0.
    /// </summary>
    public class Circuit
    {
        readonly List<CircuitElement> elms = new List<CircuitElement>();
        readonly List<(Lead a, Lead b)> connections = new List<(Lead, Lead)>();
        bool analyzeflag = true;
        int nodecount;

        public IReadOnlyList<CircuitElement> elements => elms;
        public double time { get; private set; }
        public double timeStep { get; set; } = 5e-6;
        /// <summary>Why the last tick found no solution, or null.</summary>
        public string error { get; private set; }

        // The element, made with args for its constructor and added to the circuit.
        public T Create<T>(params object[] args) where T : CircuitElement
        {
            T e = (T)Activator.CreateInstance(typeof(T), args);
            AddElement(e);
            return e;
        }

        public void AddElement(CircuitElement e)
        {
            if (e == null) throw new ArgumentNullException(nameof(e));
            if (e.circuit == this) return;
            if (e.circuit != null) throw new InvalidOperationException("The element already belongs to another circuit");
            e.circuit = this;
            elms.Add(e);
            analyzeflag = true;
        }

        public CircuitElement getElm(int n) => elms[n];

        public void Connect(Lead a, Lead b)
        {
            if (a == null) throw new ArgumentNullException(nameof(a));
            if (b == null) throw new ArgumentNullException(nameof(b));
            if (a.elm.circuit != this || b.elm.circuit != this) throw new InvalidOperationException("Both elements must be added to this circuit first");
            connections.Add((a, b));
            analyzeflag = true;
        }

        public void Connect(CircuitElement a, int leadA, CircuitElement b, int leadB) => Connect(a.getLead(leadA), b.getLead(leadB));

        public void needAnalyze() => analyzeflag = true;

        public void doTick() => update(timeStep);

        // Advances the time by dt and solves the circuit as it now is.
        public void update(double dt)
        {
            if (analyzeflag) analyze();
            solve();
            time += dt;
        }

        // Junctions from the connections; ground leads all meet at junction 0, which becomes node 0.
        void analyze()
        {
            analyzeflag = false;
            List<Lead> leads = new List<Lead>();
            foreach (CircuitElement e in elms) leads.AddRange(e.leads);
            for (int i = 0; i < leads.Count; i++) leads[i].point = i + 1;
            unionfind u = new unionfind(leads.Count + 1);
            foreach ((Lead a, Lead b) in connections) u.union(a.point, b.point);
            foreach (CircuitElement e in elms)
                if (e is Ground) u.union(e.leads[0].point, 0);

            Dictionary<int, int> nodes = new Dictionary<int, int> { [u.find(0)] = 0 };
            foreach (Lead l in leads)
            {
                int root = u.find(l.point);
                if (!nodes.TryGetValue(root, out int n)) nodes[root] = n = nodes.Count;
                l.node = n;
            }
            nodecount = nodes.Count;
        }

        void solve()
        {
            error = null;
            foreach (CircuitElement e in elms) e.reset();
            for (int iteration = 0; iteration < 50; iteration++)
            {
                matrix m = build();
                double[] x = m.solve();
                if (x == null)
                {
                    error = "The circuit cannot be solved: a voltage source is shorted, or voltage sources form a loop";
                    foreach (CircuitElement e in elms) e.reset();
                    return;
                }
                foreach (CircuitElement e in elms)
                {
                    for (int i = 0; i < e.leads.Length; i++) e.volts[i] = m.voltage(x, e.leads[i].node);
                    e.calculateCurrent(m, x);
                }
                bool changed = false;
                foreach (CircuitElement e in elms) changed |= e.updateState();
                if (!changed) return;
            }
        }

        matrix build()
        {
            // Ideal joins (wires, closed switches) that close a loop of joins carry nothing.
            unionfind joins = new unionfind(nodecount);
            int sources = 0;
            foreach (CircuitElement e in elms)
            {
                e.sourcerow = -1;
                if (e.joins)
                {
                    if (joins.union(e.leads[0].node, e.leads[1].node)) e.sourcerow = sources++;
                }
                else if (e.isVoltageSource) e.sourcerow = sources++;
            }

            matrix m = new matrix(nodecount - 1, sources);
            foreach (CircuitElement e in elms)
            {
                if (e.joins) { if (e.sourcerow >= 0) m.voltagesource(e.sourcerow, e.leads[0].node, e.leads[1].node, 0); }
                else e.stamp(m);
            }

            // A part with no path to ground is tied to ground at its lowest node by 1 S: no other
            // current leaves that part, so none flows there and that node reads 0 V.
            unionfind parts = new unionfind(nodecount);
            foreach (CircuitElement e in elms)
            {
                if (e.leads.Length == 1) { if (e.isVoltageSource) parts.union(e.leads[0].node, 0); }
                else if (e.conducts)
                    for (int i = 1; i < e.leads.Length; i++) parts.union(e.leads[0].node, e.leads[i].node);
            }
            HashSet<int> tied = new HashSet<int> { parts.find(0) };
            for (int n = 1; n < nodecount; n++)
                if (tied.Add(parts.find(n))) m.conductance(n, 0, 1);
            return m;
        }

        internal class unionfind
        {
            readonly int[] parent;
            public unionfind(int n) { parent = new int[n]; for (int i = 0; i < n; i++) parent[i] = i; }
            public int find(int i) { while (parent[i] != i) i = parent[i] = parent[parent[i]]; return i; }
            // Joins the sets of a and b; false when they were already one, keeping the lower root.
            public bool union(int a, int b)
            {
                a = find(a); b = find(b);
                if (a == b) return false;
                if (a < b) parent[b] = a; else parent[a] = b;
                return true;
            }
        }
    }

    /// <summary>
    /// The system of modified nodal analysis: one row per node but ground, then one per voltage
    /// source, whose unknown is the current through the source from its first node to its second.
    /// </summary>
    internal class matrix
    {
        readonly int nodes;
        readonly double[,] a;
        readonly double[] b;

        internal matrix(int nodes, int sources)
        {
            this.nodes = nodes;
            a = new double[nodes + sources, nodes + sources];
            b = new double[nodes + sources];
        }

        // Row/column of node n, or -1 for ground.
        static int at(int n) => n - 1;

        public void conductance(int n1, int n2, double g)
        {
            int i = at(n1), j = at(n2);
            if (i >= 0) a[i, i] += g;
            if (j >= 0) a[j, j] += g;
            if (i >= 0 && j >= 0) { a[i, j] -= g; a[j, i] -= g; }
        }

        // A current source driving current from node n1 to node n2 through itself.
        public void currentsource(int n1, int n2, double current)
        {
            int i = at(n1), j = at(n2);
            if (i >= 0) b[i] -= current;
            if (j >= 0) b[j] += current;
        }

        // V(n2) - V(n1) = voltage.
        public void voltagesource(int row, int n1, int n2, double voltage)
        {
            int k = nodes + row, i = at(n1), j = at(n2);
            if (i >= 0) { a[i, k] += 1; a[k, i] -= 1; }
            if (j >= 0) { a[j, k] -= 1; a[k, j] += 1; }
            b[k] = voltage;
        }

        public double voltage(double[] x, int n) => n == 0 ? 0 : x[at(n)];
        public double sourcecurrent(double[] x, int row) => x[nodes + row];

        // Gaussian elimination with partial pivoting; null when the system is singular.
        public double[] solve()
        {
            int n = b.Length;
            double[,] m = (double[,])a.Clone();
            double[] r = (double[])b.Clone();
            double scale = 0;
            foreach (double v in m) scale = Math.Max(scale, Math.Abs(v));
            double tiny = Math.Max(scale, 1) * 1e-14;
            for (int c = 0; c < n; c++)
            {
                int p = c;
                for (int i = c + 1; i < n; i++) if (Math.Abs(m[i, c]) > Math.Abs(m[p, c])) p = i;
                if (Math.Abs(m[p, c]) < tiny) return null;
                if (p != c)
                {
                    for (int j = 0; j < n; j++) { double t = m[c, j]; m[c, j] = m[p, j]; m[p, j] = t; }
                    double tr = r[c]; r[c] = r[p]; r[p] = tr;
                }
                for (int i = c + 1; i < n; i++)
                {
                    double f = m[i, c] / m[c, c];
                    if (f == 0) continue;
                    for (int j = c; j < n; j++) m[i, j] -= f * m[c, j];
                    r[i] -= f * r[c];
                }
            }
            double[] x = new double[n];
            for (int i = n - 1; i >= 0; i--)
            {
                double s = r[i];
                for (int j = i + 1; j < n; j++) s -= m[i, j] * x[j];
                x[i] = s / m[i, i];
            }
            return x;
        }
    }

    /// <summary>
    /// An element of a circuit. getVoltage gives a lead's voltage to ground; getVoltageDelta gives
    /// leadIn's voltage minus leadOut's (for a one-lead element, its lead's voltage); getCurrent gives
    /// the current entering at leadIn and leaving at leadOut (for a one-lead element, the current it
    /// delivers into its lead).
    /// </summary>
    public abstract class CircuitElement
    {
        internal Circuit circuit;
        internal readonly Lead[] leads;
        internal readonly double[] volts;
        internal int sourcerow;
        protected double current;

        protected CircuitElement(int leadcount)
        {
            leads = new Lead[leadcount];
            for (int i = 0; i < leadcount; i++) leads[i] = new Lead(this, i);
            volts = new double[leadcount];
        }

        public int getLeadCount() => leads.Length;
        public Lead getLead(int n) => leads[n];
        public Lead leadIn => leads[0];
        public Lead leadOut => leads[leads.Length - 1];

        public double getVoltage(int lead = 0) => volts[lead];
        public double getVoltageDelta() => leads.Length > 1 ? volts[0] - volts[1] : volts[0];
        public double getCurrent() => current;
        public double getPower() => getVoltageDelta() * current;

        // Ideal joins (wires, closed switches) are solved as 0 V sources.
        internal virtual bool joins => false;
        internal virtual bool isVoltageSource => false;
        // Whether a current can flow between the leads in the present state.
        internal virtual bool conducts => true;

        internal virtual void stamp(matrix m) { }
        internal virtual void calculateCurrent(matrix m, double[] x) { current = (joins || isVoltageSource) && sourcerow >= 0 ? m.sourcecurrent(x, sourcerow) : 0; }
        // Nonlinear elements switch state from the last solution; true when one changed.
        internal virtual bool updateState() => false;
        internal virtual void reset() { current = 0; Array.Clear(volts, 0, volts.Length); }
    }

    /// <summary>The reference: its lead is at 0 V.</summary>
    public class Ground : CircuitElement
    {
        public Ground() : base(1) { }
        internal override bool conducts => false;
    }

    /// <summary>An ideal connection between its two leads.</summary>
    public class Wire : CircuitElement
    {
        public Wire() : base(2) { }
        internal override bool joins => true;
    }

    /// <summary>A resistor; a resistance under 1e-4 ohm counts as 1e-4.</summary>
    public class Resistor : CircuitElement
    {
        public const double minresistance = 1e-4;
        public double resistance;

        public Resistor() : this(100) { }
        public Resistor(double resistance) : base(2) { this.resistance = resistance; }

        double r => Math.Max(resistance, minresistance);
        internal override void stamp(matrix m) => m.conductance(leads[0].node, leads[1].node, 1 / r);
        internal override void calculateCurrent(matrix m, double[] x) => current = (volts[0] - volts[1]) / r;
    }

    /// <summary>A single-pole single-throw switch: position 0 is closed, 1 is open.</summary>
    public class SwitchSPST : CircuitElement
    {
        public int position { get; private set; }

        public SwitchSPST() : this(1) { }
        public SwitchSPST(int position) : base(2) { this.position = position == 0 ? 0 : 1; }

        public bool isOpen => position == 1;

        // True when the position changed; the circuit then works out its junctions again.
        public bool setPosition(int pos)
        {
            pos = pos == 0 ? 0 : 1;
            if (pos == position) return false;
            position = pos;
            circuit?.needAnalyze();
            return true;
        }

        public void toggle() => setPosition(1 - position);

        internal override bool joins => position == 0;
        internal override bool conducts => position == 0;
    }

    /// <summary>An ideal DC voltage source keeping leadOut `voltage` above leadIn (a battery).</summary>
    public class DCVoltageSource : CircuitElement
    {
        public double voltage;

        public DCVoltageSource() : this(5) { }
        public DCVoltageSource(double voltage) : base(2) { this.voltage = voltage; }

        internal override bool isVoltageSource => true;
        internal override void stamp(matrix m) => m.voltagesource(sourcerow, leads[0].node, leads[1].node, voltage);
    }

    /// <summary>A supply rail: one lead, kept `voltage` above ground.</summary>
    public class VoltageInput : CircuitElement
    {
        public double voltage;

        public VoltageInput() : this(5) { }
        public VoltageInput(double voltage) : base(1) { this.voltage = voltage; }

        internal override bool isVoltageSource => true;
        internal override void stamp(matrix m) => m.voltagesource(sourcerow, 0, leads[0].node, voltage);
    }

    /// <summary>
    /// A diode from leadIn (anode) to leadOut (cathode), piecewise linear: off, it leaks 1e-9 S;
    /// on, once the anode is forwardVoltage above the cathode, it conducts through onResistance.
    /// </summary>
    public class Diode : CircuitElement
    {
        const double offconductance = 1e-9;
        public double forwardVoltage = 0.7;
        public double onResistance = 0.1;
        bool on;

        public Diode() : base(2) { }

        public bool isOn => on;
        // Off, it only leaks: a part joined to the rest only through it is referred to ground on its own.
        internal override bool conducts => on;

        internal override void stamp(matrix m)
        {
            if (on)
            {
                double g = 1 / Math.Max(onResistance, Resistor.minresistance);
                m.conductance(leads[0].node, leads[1].node, g);
                m.currentsource(leads[1].node, leads[0].node, forwardVoltage * g);
            }
            else m.conductance(leads[0].node, leads[1].node, offconductance);
        }

        internal override void calculateCurrent(matrix m, double[] x)
        {
            double v = volts[0] - volts[1];
            current = on ? (v - forwardVoltage) / Math.Max(onResistance, Resistor.minresistance) : v * offconductance;
        }

        internal override bool updateState()
        {
            bool now = volts[0] - volts[1] > forwardVoltage;
            if (now == on) return false;
            on = now;
            return true;
        }
    }

    /// <summary>A light-emitting diode: a diode with a forward voltage of 2 V and 1 ohm on.</summary>
    public class LED : Diode
    {
        public LED() { forwardVoltage = 2.0; onResistance = 1.0; }
    }
}
