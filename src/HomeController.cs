/*
 * Serves a property-listing site's public pages through MVC actions that read and write one Entity
 * Framework context, held in the db field and released in Dispose. Searches build Where queries on
 * db.properties and pass them to views through ViewBag, so they run only when the view enumerates
 * them. Sign-in puts the matched user row in Session["user"]. Adding, listing, deleting and
 * updating a member's properties read that entry back to set or check the owner id, and Logout
 * clears it. Form posts save a property with its uploaded image inlined as a base64 data URI, then
 * redirect.
 */
using obtavex.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Web;
using System.Web.Mvc;

namespace obtavex.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// One context per controller instance; every action below shares it until Dispose releases
        /// it.
        /// </summary>
        private dbchohanEntities db = new dbchohanEntities();
        public ActionResult Index()
        {
            // The whole properties set goes to the view unfiltered.
            ViewBag.prop = db.properties;
            return View();
        }

        /// <summary>
        /// addPropertyMobile redirects here with the uid it saved, so the view can post that same
        /// user id again.
        /// </summary>
        public ActionResult Mobileform(int id)
        {
            ViewBag.id = id;
            return View();
        }


        public ActionResult search(string purpose, string city, string type, string beds, string minprice, string maxprice)
        {

            // The defaults leave price open at both ends. The comparisons below are strict: with
            // minprice "100" and maxprice "500", prices 101 to 499 match, but 100 and 500 do not.
            int minp = 0;
            int maxp = 999999999;
            // Empty or null input keeps the default; non-numeric text makes Convert.ToInt32 throw
            // a FormatException.
            if (minprice != null && minprice != "") { minp = Convert.ToInt32(minprice); }
            if (maxprice != null && maxprice != "") { maxp = Convert.ToInt32(maxprice); }

            // Form codes "1" and "2" become the stored purpose strings; any other value is
            // compared as given.
            if (purpose == "1")
            {
                purpose = "For Sale";
            }
            if (purpose == "2") {
                purpose = "To Rent";
            }



            // Each combination of empty and non-empty type and beds picks one of the four
            // branches, and an empty field drops that filter. Bedrooms is a substring match, so
            // beds "3" matches "3" and "13". Type, purpose and city must match whole. All
            // comparisons lower-case both sides.
            if (type != "" && beds != "") {
                ViewBag.properties = db.properties.Where(m => m.price > minp && m.price < maxp && m.Bedrooms.ToLower().Contains(beds.ToLower()) && m.type.ToLower().Equals(type.ToLower()) && m.purpose.ToLower().Equals(purpose.ToLower()) && m.city.ToLower().Equals(city.ToLower()));
            }
            if (type == "" && beds != "") {
                ViewBag.properties = db.properties.Where(m =>  m.price > minp && m.price < maxp && m.Bedrooms.ToLower().Contains(beds.ToLower()) && m.purpose.ToLower().Equals(purpose.ToLower()) && m.city.ToLower().Equals(city.ToLower()));
            }
            if (type != "" && beds == "") {
                ViewBag.properties = db.properties.Where(m =>  m.price > minp && m.price < maxp && m.type.ToLower().Equals(type.ToLower()) && m.purpose.ToLower().Equals(purpose.ToLower()) && m.city.ToLower().Equals(city.ToLower()));
            }
            if (type == "" && beds == "")
            {
                ViewBag.properties = db.properties.Where(m => m.price > minp && m.price < maxp && m.purpose.ToLower().Equals(purpose.ToLower()) && m.city.ToLower().Equals(city.ToLower()));
            }



            return View();
        }


        public ActionResult contatemail(string fname, string message, string email)
        {

            // Sender and recipient are the same site address, so the visitor's name and email
            // reach the message only through the body.
            using (MailMessage mm = new MailMessage(new MailAddress("contact@property-portal.example", "Viral Support"), new MailAddress("contact@property-portal.example")))
            {
                mm.Subject = "Contact Email";
                // The body is sent as HTML, so the break is a tag; the fields are joined as typed.
                string body = "This is  " + fname + ", with email" + email + "</br> " + message;
                mm.Body = body;
                mm.IsBodyHtml = true;
                // A parameterless SmtpClient takes its host and port from the application's mail
                // settings; only the credentials are set here.
                using (SmtpClient smtp = new SmtpClient())
                {
                    NetworkCredential NetworkCred = new NetworkCredential("contact@property-portal.example", "SMTP_PASSWORD_PLACEHOLDER");
                    smtp.Credentials = NetworkCred;
                    smtp.Send(mm);
                }

            }
            // If Send throws, the exception escapes before this redirect.
            return RedirectToAction("Contact");
        }


        /// <summary>
        /// Works like addProperty, except that the owner id comes from the uid form field instead
        /// of the session, and the redirect goes back to Mobileform with that id.
        /// </summary>
        [HttpPost]
        public ActionResult addPropertyMobile(string uid, HttpPostedFileBase file, string des, string city, string bath, string purpose, string type, string price, string beds, string area, string area_unit, string address, string person_name, string email, string phone, string cell, string fax)
        {
            property p = new property();
            p.Description = des;
            byte[] data;
            // Without a file the stream stays empty, so data has zero length and pimage holds only
            // the prefix.
            using (MemoryStream memoryStream = new MemoryStream())
            {
                if (file != null) { file.InputStream.CopyTo(memoryStream); }
                data = memoryStream.ToArray();
            }
            string base64String = Convert.ToBase64String(data);
            // The prefix lets a view use pimage directly as an image source; the declared MIME
            // type is the same for every upload.
            string imageString = "data:image/gif;base64," + base64String;
            p.pimage = imageString;


            // Convert.ToInt32 returns 0 for null and throws on non-numeric text; price on the
            // lines below behaves the same.
            int id = Convert.ToInt32(uid);
            p.uid = id;
                p.Bathrooms = bath;
                // Only the date is stored; the time of day is dropped.
                p.timeadded = System.DateTime.Now.Date;
                // The status is stored as the text "true", not as a boolean.
                p.status = "true";
                p.purpose = purpose; p.city = city; p.type = type; p.price = Convert.ToInt32(price); p.Bedrooms = beds; p.Area = area; p.Unit = area_unit; p.pAddress = address;
                p.Contact_Person = person_name; p.email = email; p.phone = phone; p.cell = cell; p.fax = fax;
                db.properties.Add(p);
                db.SaveChanges();
            
            return RedirectToAction("Mobileform", "Home", new { id});
        }



            public ActionResult landlords()
                {
                    return View();
                }


               

                [HttpPost]
                public ActionResult addProperty(HttpPostedFileBase file, string des, string city, string bath, string purpose, string type, string price, string beds, string area, string area_unit, string address, string person_name, string email, string phone, string cell, string fax)
                {
                    property p = new property();
                    p.Description = des;
                    byte[] data;
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        if (file != null) { file.InputStream.CopyTo(memoryStream); }
                        data = memoryStream.ToArray();
                    }
                    string base64String = Convert.ToBase64String(data);
                    string imageString = "data:image/gif;base64," + base64String;
                    p.pimage = imageString;

                    // With no signed-in user, this action does not set uid.
                    if (Session["user"] != null)
                    {
                        user u = (user)Session["user"];
                        p.uid = u.Id;
                    }

                    p.Bathrooms = bath;
                    p.timeadded = System.DateTime.Now.Date;
                    p.status = "true";
                    p.purpose = purpose; p.city = city; p.type = type; p.price = Convert.ToInt32(price); p.Bedrooms = beds; p.Area = area; p.Unit = area_unit; p.pAddress = address;
                    p.Contact_Person = person_name; p.email = email; p.phone = phone; p.cell = cell; p.fax = fax;

                    db.properties.Add(p);
                    db.SaveChanges();

                    return RedirectToAction("landlords");
                }


                public ActionResult rent()
                {
                    // This is the same literal that search maps code "2" to; Forsale uses the
                    // string for code "1".
                    ViewBag.properties = db.properties.Where(m => m.purpose == "To Rent");
                    return View();
                }



                public ActionResult Forsale()
                {
                    ViewBag.properties = db.properties.Where(m => m.purpose == "For Sale");
                    return View();
                }


                public ActionResult myproperty()
                {
                    // The cast of a missing session entry gives null, which sends a visitor who is
                    // not signed in back to Index.
                    user u = (user)Session["user"];
                    if (u == null)
                    {
                        return RedirectToAction("Index");
                    }
                    ViewBag.properties = db.properties.Where(m => m.uid == u.Id);
                    return View();
                }


                public ActionResult deletep(int pid)
                {

                    user u = (user)Session["user"];
                    property p = db.properties.Find(pid);
                    // The row is removed only when the signed-in user owns it; otherwise the
                    // redirect happens with nothing changed.
                    if (u != null && p.uid == u.Id)
                    {
                        db.properties.Remove(p);
                        db.SaveChanges();
                    }

                    return RedirectToAction("myproperty");
                }

                /// <summary>
                /// The row is loaded for the edit view; updateProperty checks ownership when the
                /// form is posted.
                /// </summary>
                public ActionResult updatep(int id)
                {
                    property p = db.properties.Find(id);
                    ViewBag.up = p;

                    return View();
                }


                public ActionResult updateProperty(string pid, string des, string city, string bath, string purpose, string type, string price, string beds, string area, string area_unit, string address, string person_name, string email, string phone, string cell, string fax)
                {
                    int id = Convert.ToInt32(pid);
                    property p = db.properties.Find(id);
                    user u = (user)Session["user"];
                    // Only the owner can save; anyone else is sent to Index and nothing is
                    // written.
                    if (u == null || p.uid != u.Id)
                    {
                        return RedirectToAction("Index");
                    }

                    // pimage and uid are not assigned, so the stored image and owner survive an
                    // edit. timeadded is reset to today.
                    p.Bathrooms = bath;
                    p.timeadded = System.DateTime.Now.Date;
                    p.status = "true";
                    p.purpose = purpose; p.city = city; p.type = type; p.price = Convert.ToInt32(price); p.Bedrooms = beds; p.Area = area; p.Unit = area_unit; p.pAddress = address;
                    p.Contact_Person = person_name; p.email = email; p.phone = phone; p.cell = cell; p.fax = fax; p.Description = des;

                    // The row came from Find on this same context and is already tracked, so
                    // SaveChanges writes the changed fields without an Add.
                    db.SaveChanges();

                    return RedirectToAction("Index");
                }



                public ActionResult ViewProperty(int id)
                {
                    ViewBag.id = id;

                    return View();
                }



                public ActionResult Ceo()
                {

                    // The page text is looked up by pname. A missing row gives an empty message,
                    // not an error.
                    page p = db.pages.Where(m => m.pname.Equals("Ceo")).FirstOrDefault();
                    ViewBag.msg = p == null ? "" : p.description;
                    return View();
                }
                public ActionResult About()
                {
                    ViewBag.Message = "Your application description page.";



                    page p = db.pages.Where(m => m.pname.Equals("About")).FirstOrDefault();
                    ViewBag.msg = p == null ? "" : p.description;

                    return View();
                }
                public ActionResult staff()
                {


                    return View();
                }


                public ActionResult Contact()
                {
                    ViewBag.Message = "Your contact page.";

                    return View();
                }

                public ActionResult Jobs()
                {
                    return View();
                }

                public ActionResult addUser(string uname, string email, string pwd, string cell)
                {
                    user u = new user();
                    // Every sign-up gets the role "user"; verifyUser sends only users with the
                    // role "admin" to the admin area.
                    u.uname = uname; u.email = email; u.pass = pwd; u.cell = cell; u.role = "user";

                    db.users.Add(u);
                    db.SaveChanges();
                    // This flag is left in the session for the view to read after the redirect.
                    Session["signup"] = "success";
                    return RedirectToAction("Index");
                }

                public ActionResult Logout()
                {
                    // Clearing the entry signs the user out, because each owner check reads
                    // Session["user"] and treats null as not signed in.
                    Session["user"] = null;
                    return RedirectToAction("Index");
                }

                public ActionResult verifyUser(string email, string pwd)
                {


                    // The same email-and-password filter runs twice, once for Count and once for
                    // First. If several rows match, First returns one of them.
                    if (db.users.Where(x => x.email == email && x.pass == pwd).Count() > 0)
                    {
                        var user = db.users.Where(x => x.email == email && x.pass == pwd).First();
                        // The whole user entity is kept in the session; its Id is what the owner
                        // checks compare against.
                        Session["user"] = user;
                        if (user.role == "admin")
                        {
                            return RedirectToAction("Index", "admin");
                        }
                        else
                        {
                            return RedirectToAction("Index");
                        }

                    }
                    else
                    {
                        return RedirectToAction("Index");
                    }



                }

                /// <summary>
                /// The shared context is disposed only when disposing is true, that is, on an
                /// explicit Dispose rather than during finalization.
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                    if (disposing)
                    {
                        db.Dispose();
                    }
                    base.Dispose(disposing);
                }
            }
        }
