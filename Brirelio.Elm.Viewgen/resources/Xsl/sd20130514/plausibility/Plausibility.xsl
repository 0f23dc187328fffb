<?xml version="1.0" encoding="utf-8"?>
<!-- Plausibility check of a declaration: every ZIP code of the company and of the persons must be
     in the lookup $zipcodes, and a person's ZIP code must belong to the residence canton given
     beside it. One Notification (code, severity and texts from $notifications) per finding. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:sd="http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration" exclude-result-prefixes="sd">
  <xsl:output method="xml" encoding="utf-8" indent="yes"/>

  <xsl:param name="notifications"/>
  <xsl:param name="zipcodes"/>
  <xsl:variable name="texts" select="document($notifications)/*"/>
  <xsl:variable name="zips" select="document($zipcodes)/*"/>

  <xsl:template match="/">
    <PlausibilityReport company="{//sd:CompanyDescription/sd:Name/sd:HR-RC-Name}" accountingPeriod="{//sd:AccountingPeriod}" creationDate="{//sd:CreationDate}">
      <xsl:apply-templates select="//sd:CompanyDescription/sd:Address | //sd:Staff/sd:Person/sd:Particulars/sd:Address"/>
    </PlausibilityReport>
  </xsl:template>

  <xsl:template match="sd:Address">
    <xsl:variable name="zip" select="$zips/zip[@code = normalize-space(current()/sd:ZIP-Code)]"/>
    <xsl:choose>
      <xsl:when test="not($zip)">
        <xsl:call-template name="notification"><xsl:with-param name="code" select="'ZIP-UNKNOWN'"/></xsl:call-template>
      </xsl:when>
      <xsl:when test="../sd:ResidenceCanton and not($zip[@canton = current()/../sd:ResidenceCanton])">
        <xsl:call-template name="notification"><xsl:with-param name="code" select="'ZIP-CANTON'"/><xsl:with-param name="canton" select="$zip/@canton"/></xsl:call-template>
      </xsl:when>
    </xsl:choose>
  </xsl:template>

  <xsl:template name="notification">
    <xsl:param name="code"/>
    <xsl:param name="canton"/>
    <xsl:variable name="notification" select="$texts/notification[@code = $code]"/>
    <Notification code="{$code}" severity="{$notification/@severity}" field="{local-name(..)}/Address/ZIP-Code" value="{sd:ZIP-Code}">
      <xsl:if test="../sd:Lastname">
        <xsl:attribute name="person"><xsl:value-of select="concat(../sd:Lastname, ', ', ../sd:Firstname)"/></xsl:attribute>
        <xsl:attribute name="ssn"><xsl:value-of select="../sd:Social-InsuranceIdentification/sd:SV-AS-Number"/></xsl:attribute>
      </xsl:if>
      <xsl:if test="$canton">
        <xsl:attribute name="canton"><xsl:value-of select="$canton"/></xsl:attribute>
        <xsl:attribute name="residenceCanton"><xsl:value-of select="../sd:ResidenceCanton"/></xsl:attribute>
      </xsl:if>
      <xsl:copy-of select="$notification/*"/>
    </Notification>
  </xsl:template>
</xsl:stylesheet>
