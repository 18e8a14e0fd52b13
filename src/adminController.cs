/*
 * Admin back office: every action first passes the session check in OnActionExecuting, which sends
 * anyone without an "admin" user in Session to the home page. Behind that check, actions list and
 * delete users and properties, and read or upsert two text pages, "Ceo" and "About", stored as
 * rows of pages keyed by pname. One context instance serves all actions of a request and is
 * released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using obtavex.Models;

namespace obtavex.Controllers
{
    public class adminController : Controller
    {
        private dbchohanEntities db = new dbchohanEntities();
        protected override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            user u = Session["user"] as user;
            // Setting Result here short-circuits the request, so the requested action never runs;
            // a null session user and any role other than "admin" both redirect.
            if (u == null || u.role != "admin")
                filterContext.Result = RedirectToAction("Index", "Home");
        }
        public ActionResult users()
        {
            // Only rows whose role is exactly "user" are listed, so admin accounts do not appear
            // in this list.
            ViewBag.user = db.users.Where(m => m.role == "user");
            return View();
        }
        public ActionResult properties()
        {
            ViewBag.properties = db.properties;
            return View();
        }
        public ActionResult deleteprp(int id)
        {
            property p = db.properties.Find(id);
            db.properties.Remove(p);
            db.SaveChanges();
            return RedirectToAction("properties");
        }

        public ActionResult deleteuser(int id)
        {
            user u = db.users.Find(id);
            db.users.Remove(u);
            db.SaveChanges();
            return RedirectToAction("users");
        }
        
        public ActionResult Index()
        {
            page page1 = db.pages.Where(m => m.pname == "Ceo").FirstOrDefault();
            page page2 = db.pages.Where(m => m.pname == "About").FirstOrDefault();
            // A missing page row yields an empty string, so the view always receives text for both
            // pages.
            if (page1!=null)
                ViewBag.page = page1.description;
            else
                ViewBag.page = "";

            if (page2 != null)
                ViewBag.pageabout = page2.description;
            else
                ViewBag.pageabout = "";

            return View();
        }

        [HttpPost]
        public ActionResult updatePageAbout(string about)
        {
            page page = db.pages.Where(m => m.pname == "About").FirstOrDefault();
            // Upsert by name: the first matching row is updated, otherwise a new "About" row is
            // created; updatePage below does the same for "Ceo".
            if (page!=null)
            {
                page.description = about;
                db.SaveChanges();
            }
            else
            {
                page pg = new page();
                pg.pname = "About";
                pg.description = about;
                db.pages.Add(pg);
                db.SaveChanges();
            }

            return RedirectToAction("Index");

        }
        [HttpPost]
        public ActionResult updatePage(string ceo)
        {
            page page = db.pages.Where(m => m.pname == "Ceo").FirstOrDefault();
            if (page != null)
            {
                page.description = ceo;
                db.SaveChanges();
            }
            else
            {
                page pg = new page();
                pg.pname = "Ceo";
                pg.description = ceo;
                db.pages.Add(pg);
                db.SaveChanges();
            }

            return RedirectToAction("Index");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                db.Dispose();
            base.Dispose(disposing);
        }
    }
}
