/*
 * Swaps objects for prefabs that fit their neighbours. TestSideRay casts one-unit rays forward,
 * left, right and back, builds a CubeConfig from which sides hit a collider whose name contains
 * main, and returns the first rule with an equal pattern. TestRay and TestRayEraser use the
 * recorded hits to reach up to four adjacent objects and retest each after the centre changes.
 * Apply does the swap and destroys the old object at once, so rays cast later in the same call
 * miss it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CubeSet : MonoBehaviour {
    /// <summary>
    /// Holds a neighbour pattern as nine flags; result, rotation and IsFold are read only from
    /// entries in rules, when Apply builds the replacement.
    /// </summary>
    [Serializable]
    public class CubeConfig {
        public bool m1;
        public bool m2;
        public bool m3;
        public bool m4;
        public bool m5;
        public bool m6;
        public bool m7;
        public bool m8;
        public bool m9;

        public string result;

        public int rotation;

        public bool IsFold;

        public CubeConfig() { }

        /// <summary>
        /// A side's flag is set when at least one hit on that ray has a collider name containing
        /// main, so several hits on one side still give a single true.
        /// </summary>
        public CubeConfig(string main, RaycastHit[] c2, RaycastHit[] c4, RaycastHit[] c6, RaycastHit[] c8) {

            int c2_count = 0;
            foreach (var c2_col in c2) {
                if (c2_col.collider.name.Contains(main)) {
                    c2_count++;

                }
            }
            int c4_count = 0;
            foreach (var c4_col in c4) {
                if (c4_col.collider.name.Contains(main)) {
                    c4_count++;
                }
            }
            int c6_count = 0;
            foreach (var c6_col in c6) {
                if (c6_col.collider.name.Contains(main)) {
                    c6_count++;
                }
            }
            int c8_count = 0;
            foreach (var c8_col in c8) {
                if (c8_col.collider.name.Contains(main)) {
                    c8_count++;
                }
            }


            // Only these four are set; m1, m3, m5, m7 and m9 stay false, so a rule with any of
            // them true never matches. Example: objects ahead and to the right give m2 and m6
            // true, the rest false.
            m2 = c2_count > 0;
            m4 = c4_count > 0;
            m6 = c6_count > 0;
            m8 = c8_count > 0;

        }

        /// <summary>
        /// Only the nine flags are compared, so two rules with equal flags are told apart solely by
        /// their order in rules.
        /// </summary>
        public bool Compare(CubeConfig other) {
            if (this.m1 != other.m1) return false;
            if (this.m2 != other.m2) return false;
            if (this.m3 != other.m3) return false;
            if (this.m4 != other.m4) return false;
            if (this.m5 != other.m5) return false;
            if (this.m6 != other.m6) return false;
            if (this.m7 != other.m7) return false;
            if (this.m8 != other.m8) return false;
            if (this.m9 != other.m9) return false;
            return true;
        }
    }


    /// <summary>
    /// Scanned in list order; the first entry with equal flags decides the prefab.
    /// </summary>
    public List<CubeConfig> rules;
    /// <summary>
    /// A hit counts only if its collider name contains this, and Apply writes it into every new
    /// object's name.
    /// </summary>
    public string main = string.Empty;
    public string folder = string.Empty;



    /// <summary>
    /// Keeps the matched rule with the four hit arrays so callers reach the neighbours without
    /// casting again.
    /// </summary>
    [Serializable]
    public class Test_Return {
        public CubeConfig rule;

        public RaycastHit[] cols2;
        public RaycastHit[] cols4;
        public RaycastHit[] cols6;
        public RaycastHit[] cols8;

        public Test_Return(CubeConfig r, RaycastHit[] c2, RaycastHit[] c4, RaycastHit[] c6, RaycastHit[] c8) {
            this.rule = r;
            this.cols2 = c2;
            this.cols4 = c4;
            this.cols6 = c6;
            this.cols8 = c8;
        }

        /// <summary>
        /// Returns the object of the first hit in array order whose collider name contains with, or
        /// null.
        /// </summary>
        public GameObject Find(RaycastHit[] c, string with) {
            foreach (var col in c) {
                if (col.collider.name.Contains(with))
                    return col.collider.gameObject;
            }
            return null;
        }
    }
    /// <summary>
    /// The target is reshaped first, then each matching neighbour, because their patterns now
    /// include the target. Only direct neighbours are revisited; one that matches no rule stays.
    /// </summary>
    public virtual void TestRay(Transform target) {
        var found = TestSideRay(target);
        if (found != null) {
            Apply(target, found.rule);
            // Neighbours come from hits recorded before the target was replaced, so no new raycast
            // is needed to find them.
            var next = found.Find(found.cols2, main);
            if (next != null) {
                // Retested afresh, so the ray pointing back at the centre now hits the
                // replacement.
                var nextFound = TestSideRay(next.transform);
                if (nextFound != null)
                    Apply(next.transform, nextFound.rule);
            }
            var next_4 = found.Find(found.cols4, main);
            if (next_4 != null) {
                var nextFound = TestSideRay(next_4.transform);
                if (nextFound != null)
                    Apply(next_4.transform, nextFound.rule);
            }
            var next_6 = found.Find(found.cols6, main);
            if (next_6 != null) {
                var nextFound = TestSideRay(next_6.transform);
                if (nextFound != null)
                    Apply(next_6.transform, nextFound.rule);
            }
            var next_8 = found.Find(found.cols8, main);
            if (next_8 != null) {
                var nextFound = TestSideRay(next_8.transform);
                if (nextFound != null)
                    Apply(next_8.transform, nextFound.rule);
            }
        }

    }
    /// <summary>
    /// If no rule matches the target, nothing is erased, and a neighbour that matches none stays.
    /// DestroyImmediate runs before the neighbours are retested so their rays no longer hit the
    /// removed tile; a deferred Destroy would still be hit this frame.
    /// </summary>
    public virtual void TestRayEraser(Transform target) {
        var found = TestSideRay(target);
        if (found != null) {
            // With the target gone, each neighbour's ray toward it hits nothing, so that side's
            // flag turns false when it is retested.
            DestroyImmediate(target.gameObject);
            var next = found.Find(found.cols2, main);
            if (next != null) {
                var nextFound = TestSideRay(next.transform);
                if (nextFound != null)
                    Apply(next.transform, nextFound.rule);
            }
            var next_4 = found.Find(found.cols4, main);
            if (next_4 != null) {
                var nextFound = TestSideRay(next_4.transform);
                if (nextFound != null)
                    Apply(next_4.transform, nextFound.rule);
            }
            var next_6 = found.Find(found.cols6, main);
            if (next_6 != null) {
                var nextFound = TestSideRay(next_6.transform);
                if (nextFound != null)
                    Apply(next_6.transform, nextFound.rule);
            }
            var next_8 = found.Find(found.cols8, main);
            if (next_8 != null) {
                var nextFound = TestSideRay(next_8.transform);
                if (nextFound != null)
                    Apply(next_8.transform, nextFound.rule);
            }
        }

    }
    /// <summary>
    /// Returns null when no rule matches, including when rules is empty.
    /// </summary>
    private Test_Return TestSideRay(Transform target) {
        // Rays use world axes and one unit of length, so the target's rotation does not change
        // which sides are tested.
        Ray r = new Ray(target.position, Vector3.forward);
        var c2 = Physics.RaycastAll(r, 1);

        Ray r_left = new Ray(target.position, Vector3.left);
        var c4 = Physics.RaycastAll(r_left, 1);

        Ray r_right = new Ray(target.position, Vector3.right);
        var c6 = Physics.RaycastAll(r_right, 1);

        Ray r_back = new Ray(target.position, Vector3.back);
        var c8 = Physics.RaycastAll(r_back, 1);

        CubeConfig config = new CubeConfig(this.main,c2, c4, c6, c8);

        foreach (var rule in rules) {
            if (rule.Compare(config)) {
                return new Test_Return(rule, c2, c4, c6, c8);
            }
        }

        return null;
    }
    /// <summary>
    /// Replaces the target by the prefab folder/result (result alone with no folder), turned by
    /// rotation about y and mirrored on x when IsFold; the new name keeps main so the neighbours'
    /// rays still count it.
    /// </summary>
    private void Apply(Transform target, CubeConfig rule) {
        // Example: folder Tiles and result Corner load the asset at Tiles/Corner under a Resources
        // folder.
        var prefab = Resources.Load<GameObject>(folder == string.Empty ? rule.result : folder + "/" + rule.result);
        var go = Instantiate(prefab);
        go.name = main + " " + rule.result;
        // The world position is set on the next line, so only the parent is taken from the target
        // here.
        go.transform.SetParent(target.parent, false);
        go.transform.position = target.position;
        // Replaces the target's rotation in world space; rotation 90 gives Euler(0, 90, 0).
        go.transform.rotation = Quaternion.Euler(0, rule.rotation, 0);
        if (rule.IsFold) {
            var scale = go.transform.localScale;
            scale.x = -scale.x;
            go.transform.localScale = scale;
        }
        DestroyImmediate(target.gameObject);
    }
}
