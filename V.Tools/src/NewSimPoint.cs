/*
 * Turns the simulation state at the current key time into the initial state of every body. For
 * each vc22_t from vc22_w.i().be(), execute samples position, rotation, linear velocity and
 * angular velocity at that time. It then removes the body's transform and joint actions, records a
 * vc22_t.b undo entry and writes the samples back as initial values. Finally it calls f(0) and
 * j(0) on vc22_w.i() and updates vc22_w. The whole run is one UndoRedo p()/q() group, and d calls
 * execute.
 */
using System.Windows.Forms;

namespace V.Tools
{
    using Core;
    using Core.UndoRedo;

    // new simulation
    public class NewSimPoint : Core.vc22_f
    {
        public NewSimPoint() {}

        // mode name
        public override string d() { return "NewSimPoint"; }

        // uses views
        public override bool a() { return true; }

        public override bool e() { return true; }

        // menu entry
        public override string b() { return Lang.vc22_b.a().f("newsimpoint", "New Simulation Point"); }

        // submenu entries
        public override string[] c() { return new string[] { Lang.vc22_b.a().f("edit", "Edit") }; }

        // toolbar image
        public override System.Drawing.Bitmap f() { return (System.Drawing.Bitmap)System.Drawing.Image.FromStream(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("V.Tools.Images.FileNew.png")); }

        // execute
        public static void execute()
        {
            // The group is opened before the try and closed after the catch, so it is closed even
            // when an exception is swallowed.
            Core.UndoRedo.vc22_a.a().p();

            try
            {
                if (Core.vc22_w.i() != null)
                {
                    // stop simulation if evaluated
                    Core.vc22_n.sim_EvalStop();

                    // clear cache
                    Core.vc22_ac.a();
                    
                    // One time t0 is used for every body, so all start states come from the same
                    // instant.
                    double t0 = Core.vc22_n.sim_TimeFromKey(Core.vc22_w.i().ef());

                    foreach (Core.vc22_t bd in Core.vc22_w.i().be())
                    {
                        // get current position
                        double x = 0;
                        double y = 0;
                        double z = 0;

                        double qx = 0;
                        double qy = 0;
                        double qz = 0;

                        double vx = 0;
                        double vy = 0;
                        double vz = 0;

                        double vax = 0;
                        double vay = 0;
                        double waz = 0;

                        // Sampled before any actions are removed, so the values reflect the body
                        // with its actions still in place.
                        Core.vc22_n.body_GetPosition(bd.fu(), t0, out x, out y, out z);
                        Core.vc22_n.body_GetRotation(bd.fu(), t0, out qx, out qy, out qz);
                        Core.vc22_n.body_GetLinearVelocity(bd.fu(), t0, out vx, out vy, out vz);
						Core.vc22_n.body_GetAngularVelocity(bd.fu(), t0, out vax, out vay, out waz);

                        // remove all transform actions
                        object[] updates = bd.bc();
                        if (updates != null)
                        {
                            // Runs from the last entry down to 1, leaving entry 0; a() is called
                            // only on entries that are vc22_t.k.
                            for (int i = updates.Length - 1; i > 0; i--) // skip 0-st, it is initial one
                            {
                                if (updates[i] is Core.vc22_t.k)
                                    (updates[i] as Core.vc22_t.k).a();
                            }
                        }

                        // remove all joints actions
                        object[] joints = bd.fz();
                        if (joints != null)
                        {
                            // Every joint entry is visited, index 0 included, again from last to
                            // first.
                            for (int i = joints.Length - 1; i >= 0; i--) // do not skip
                            {
                                if (joints[i] is Core.vc22_t.k)
                                    (joints[i] as Core.vc22_t.k).a();
                            }
                        }

                        // create undo/redo record (reset settings)
                        Core.UndoRedo.vc22_a.a().a(new Core.vc22_t.b(bd));

                        // set current position as start
                        Core.vc22_n.body_SetInitialPosition(bd.fu(), x, y, z);
                        // Only three rotation components are sampled; the fourth argument is
                        // always 0.
                        Core.vc22_n.body_SetInitialRotation(bd.fu(), qx, qy, qz, 0);
                        Core.vc22_n.body_SetInitialLinearVelocity(bd.fu(), vx, vy, vz);
                        Core.vc22_n.body_SetInitialAngularVelocity(bd.fu(), vax, vay, waz);
                    }

                    // reset time
                    Core.vc22_w.i().f(0);
                    Core.vc22_w.i().j(0);
                    
                    // update timeline
                    Core.vc22_w.a(-1);
                    Core.vc22_w.c();
                    Core.vc22_w.a(0.0, -1);
                }
            }
            catch (System.Exception e)
            {
                System.Console.Error.WriteLine(e);
            }

            Core.UndoRedo.vc22_a.a().q();
        }

        protected override void d(object sender, System.EventArgs args)
        {
            execute();
        }
    }
}
